/*
 * Wraps three native calls from BioTemplateFmtUtil.dll that turn a template into a standard
 * template, turn a standard template back, and read a standard template's property description.
 * Each public method allocates a scratch buffer, passes its capacity to the native call, and on a
 * nonzero return code passes that code back through errorCode and returns null or an empty string.
 * The Base64 variants follow the same path, decoding their string input first and encoding the
 * output bytes. No state is kept between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BioTemplateFmtUtilCSharp {
  public class BioTemplateFmtUtil {
    [DllImport("BioTemplateFmtUtil.dll")]
    static extern int BioUtil_ToStandTemplate(byte[] bioTmp,  int bioTmpLen, 
                        	  byte[] standTmp, ref int standTmpLen, String propertyDesc); 
    
    [DllImport("BioTemplateFmtUtil.dll")]
    static extern int BioUtil_FromStandTemplate(byte[] standTmp, byte[] bioTmp, 
			                    ref int bioTmpLen, ref int index); 
    
    [DllImport("BioTemplateFmtUtil.dll")]
    static extern int BioUtil_GetStandTemplateDesc(byte[] standTmp, 
			                                 byte[] desc, int maxLen); 

    /// <summary>
    /// Returns only the bytes the native call reports as written, so the result has no unused tail;
    /// for bioTmpLen 500 the scratch buffer is 1524 bytes.
    /// </summary>
    public static byte[] toStandTemplate(byte[] bioTmp, int bioTmpLen, 
                                         String propertyDesc, ref int errorCode) {
      int sizeStandTmp = bioTmpLen + 1024; // can be revised if the formats are changed 
      byte[] standTmp = new byte[sizeStandTmp];
      // Goes in as the buffer capacity and is read after the call as the length written, so it
      // must equal sizeStandTmp.
      int standTmpLen = bioTmpLen + 1024;  // can be revised if the formats are changed 
      errorCode = BioUtil_ToStandTemplate(bioTmp, bioTmpLen, 
                                          standTmp, ref standTmpLen, 
					  propertyDesc);
      // Any nonzero code means failure; nothing is copied and the caller must check errorCode or
      // the null result.
      if(errorCode != 0) { 
	return null;
      }

      byte[] standTmpOut = new byte[standTmpLen];
      Array.Copy(standTmp, standTmpOut, standTmpLen); 
      
      return standTmpOut;
    }

    /// <summary>
    /// index is passed by reference to the native call, so whatever value it leaves there reaches
    /// the caller; tmpLen is sized from the whole input array, not a separate length.
    /// </summary>
    public static byte[] fromStandTemplate(byte[] standTmp, ref int index, ref int errorCode) {
      int sizeTmp = standTmp.Length + 1024; // can be revised if the formats are changed 
      byte[] tmp = new byte[sizeTmp];
      int tmpLen = standTmp.Length + 1024;  // can be revised if the formats are changed 
      errorCode = BioUtil_FromStandTemplate(standTmp, tmp, ref tmpLen, ref index);
      if(errorCode != 0) { 
	return null;
      }

      byte[] tmpOut = new byte[tmpLen];
      Array.Copy(tmp, tmpOut, tmpLen); 
      
      return tmpOut;
    }

    /// <summary>
    /// Reads into a fixed 1024-byte buffer; errorCode is written only when the native call fails,
    /// so on success it keeps the caller's value.
    /// </summary>
    public static String getStandTemplateDesc(byte[] standTmp, ref int errorCode) {
      int bufferLen = 1024; // can be revised if the formats are changed 
      byte[] bufferPropertyDesc = new byte[bufferLen];

      int result = BioUtil_GetStandTemplateDesc(standTmp, bufferPropertyDesc, bufferLen);
      if(result != 0) { 
	errorCode = result;
	return "";
      }

      // Decodes as ASCII and strips the zero bytes left in the unused part of the buffer.
      return System.Text.Encoding.ASCII.GetString(bufferPropertyDesc).TrimEnd('\0');
    }

    public static String toStandTemplateBase64(String bioTemplate, String propertyDesc, 
                                               ref int errorCode) { 
      // Convert.FromBase64String throws FormatException on malformed input before any native call,
      // so errorCode is not set then.
      byte[] bioTmp = Convert.FromBase64String(bioTemplate);

      int sizeStandTmp = bioTmp.Length + 1024; // can be revised if the formats are changed 
      byte[] standTmp = new byte[sizeStandTmp];
      int standTmpLen = bioTmp.Length + 1024;  // can be revised if the formats are changed 
      errorCode = BioUtil_ToStandTemplate(bioTmp, bioTmp.Length, 
                                          standTmp, ref standTmpLen, 
					  propertyDesc);
      if(errorCode != 0) { 
	return null;
      }

      // Encodes only the reported length, skipping the buffer's unused tail, with no line breaks.
      return System.Convert.ToBase64String(standTmp, 0, standTmpLen, 
                                           Base64FormattingOptions.None);
    }

    public static String fromStandTemplateBase64(String standTmp, ref int index, 
                                                 ref int errorCode) { 
      byte[] standTmpByte = Convert.FromBase64String(standTmp);

      int sizeTmp = standTmpByte.Length + 1024; // can be revised if the formats are changed 
      byte[] tmp = new byte[sizeTmp];
      int tmpLen = standTmpByte.Length + 1024;  // can be revised if the formats are changed 
      // index is shared with the caller by reference here as in fromStandTemplate.
      errorCode = BioUtil_FromStandTemplate(standTmpByte, tmp, ref tmpLen, ref index);
      if(errorCode != 0) { 
	return null;
      }

      return System.Convert.ToBase64String(tmp, 0, tmpLen, 
                                           Base64FormattingOptions.None);
    }

    /// <summary>
    /// Same as getStandTemplateDesc after Base64 decoding, with the same fixed buffer and error
    /// handling.
    /// </summary>
    public static String getStandTemplateDescBase64(String standTmp, ref int errorCode) {
      byte[] standTmpByte = Convert.FromBase64String(standTmp);

      int bufferLen = 1024; // can be revised if the formats are changed 
      byte[] bufferPropertyDesc = new byte[bufferLen];

      int result = BioUtil_GetStandTemplateDesc(standTmpByte, bufferPropertyDesc, 
                                                bufferLen);
      if(result != 0) { 
	errorCode = result;
	return "";
      }

      return System.Text.Encoding.ASCII.GetString(bufferPropertyDesc).TrimEnd('\0');
    }
  } // class BioTemplateFmtUtil
} // namespace BioTemplateFmtUtilCSharp

/*
 * Checks that the Base64 variants agree with the byte variants and that standard templates laid
 * end to end are read one at a time through a ref index. Also checks that descriptions come back
 * unchanged, that failures give null or an empty string with a non-zero error code, and that bad
 * Base64 throws.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace BioTemplateFmtUtilCSharp.Tests {
  public class BioTemplateFmtUtilTests {
    static readonly byte[] bioTmp = { 7, 0, 255, 42, 13 };
    const String desc = "finger=right index";

    /// <summary>
    /// Asserts error code 0, so any test using it stops at a failed conversion.
    /// </summary>
    static byte[] standTemplate(byte[] tmp, String propertyDesc) {
      int errorCode = 0;
      byte[] standTmp = BioTemplateFmtUtil.toStandTemplate(tmp, tmp.Length, propertyDesc, ref errorCode);
      Assert.Equal(0, errorCode);
      return standTmp;
    }

    [Fact]
    public void toStandTemplateGivesTheSameInBytesAndBase64() {
      // Starts at -1 so the check below proves the call wrote 0 rather than leaving the initial
      // value.
      int errorCode = -1;
      String standTmp = BioTemplateFmtUtil.toStandTemplateBase64(Convert.ToBase64String(bioTmp), desc, ref errorCode);
      Assert.Equal(0, errorCode);
      Assert.Equal(Convert.ToBase64String(standTemplate(bioTmp, desc)), standTmp);
    }

    [Fact]
    public void fromStandTemplateReadsTemplatesLaidEndToEnd() {
      byte[] other = { 1, 2, 3 };
      byte[] first = standTemplate(bioTmp, desc);
      // After the first read, index must equal first.Length, which shows each call consumes
      // exactly one standard template.
      byte[] both = first.Concat(standTemplate(other, "second")).ToArray();
      int index = 0, errorCode = 0;
      Assert.Equal(bioTmp, BioTemplateFmtUtil.fromStandTemplate(both, ref index, ref errorCode));
      Assert.Equal(first.Length, index);
      Assert.Equal(other, BioTemplateFmtUtil.fromStandTemplate(both, ref index, ref errorCode));
      Assert.Equal(both.Length, index);
      Assert.Equal(0, errorCode);

      // Index counts bytes of the decoded data, so starting at first.Length makes the Base64 call
      // return the second template and end at both.Length.
      index = first.Length;
      String tmp = BioTemplateFmtUtil.fromStandTemplateBase64(Convert.ToBase64String(both), ref index, ref errorCode);
      Assert.Equal(Convert.ToBase64String(other), tmp);
      Assert.Equal(both.Length, index);
      Assert.Equal(0, errorCode);
    }

    [Fact]
    public void getStandTemplateDescGivesTheDescriptionBack() {
      byte[] standTmp = standTemplate(bioTmp, desc);
      int errorCode = 0;
      Assert.Equal(desc, BioTemplateFmtUtil.getStandTemplateDesc(standTmp, ref errorCode));
      Assert.Equal(desc, BioTemplateFmtUtil.getStandTemplateDescBase64(Convert.ToBase64String(standTmp), ref errorCode));
      Assert.Equal(0, errorCode);
    }

    [Fact]
    public void failedCallsGiveNullOrEmptyAndTheErrorCode() {
      int errorCode = 0;
      Assert.Null(BioTemplateFmtUtil.toStandTemplate(new byte[0], 0, desc, ref errorCode));
      Assert.NotEqual(0, errorCode);

      byte[] notStandard = Encoding.ASCII.GetBytes("not a standard template");
      int index = 0;
      // Reset before each failing call so each non-zero check proves that call set the code.
      errorCode = 0;
      Assert.Null(BioTemplateFmtUtil.fromStandTemplate(notStandard, ref index, ref errorCode));
      Assert.NotEqual(0, errorCode);
      errorCode = 0;
      Assert.Equal("", BioTemplateFmtUtil.getStandTemplateDesc(notStandard, ref errorCode));
      Assert.NotEqual(0, errorCode);
    }

    [Fact]
    public void malformedBase64Throws() {
      int errorCode = 0;
      // Invalid Base64 surfaces as a FormatException instead of through errorCode.
      Assert.Throws<FormatException>(() => BioTemplateFmtUtil.toStandTemplateBase64("not base64!", desc, ref errorCode));
    }
  }
}

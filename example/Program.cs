/*
 * Reads a template file and a description from the command line and wraps the bytes into a
 * standard template. It then passes that result to the description reader and to the extractor and
 * prints each outcome. Exit code 2 means bad usage and 1 a failure.
 */
using System;
using System.IO;
using BioTemplateFmtUtilCSharp;

// The library's example: makes a standard template of a device template file, reads its
// description back and takes the template back out.
if (args.Length != 2) {
  Console.Error.WriteLine("usage: dotnet run --project example -- TEMPLATE_FILE PROPERTY_DESCRIPTION");
  return 2;
}
byte[] bioTmp = File.ReadAllBytes(args[0]);
// Shared by all three library calls and never reset, so the final exit code depends on the value
// it holds after fromStandTemplate.
int errorCode = 0;
byte[] standTmp = BioTemplateFmtUtil.toStandTemplate(bioTmp, bioTmp.Length, args[1], ref errorCode);
if (standTmp == null) {
  Console.WriteLine("toStandTemplate failed, error code " + errorCode);
  return 1;
}
Console.WriteLine("standard template (Base64): " + Convert.ToBase64String(standTmp));

String desc = BioTemplateFmtUtil.getStandTemplateDesc(standTmp, ref errorCode);
Console.WriteLine(errorCode != 0 ? "getStandTemplateDesc failed, error code " + errorCode
                                 : "description: " + desc);

int index = 0;
byte[] tmp = BioTemplateFmtUtil.fromStandTemplate(standTmp, ref index, ref errorCode);
Console.WriteLine(tmp == null ? "fromStandTemplate failed, error code " + errorCode
                              : "template (Base64): " + Convert.ToBase64String(tmp) + ", index now " + index);
return errorCode == 0 ? 0 : 1;

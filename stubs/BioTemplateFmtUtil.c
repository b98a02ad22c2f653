/* Stand-in for the device maker's native BioTemplateFmtUtil.dll: its three exports only, with a
   format of its own. A standard template is the marker "BTS1", the length (4 bytes, little
   endian) and bytes of the property description, then the length and bytes of the template. */
#include <string.h>

#define ERR_BAD_ARGUMENT -1
#define ERR_NOT_STANDARD_TEMPLATE -2
#define ERR_BUFFER_TOO_SMALL -3

static const unsigned char marker[4] = {'B', 'T', 'S', '1'};

static void putLen(unsigned char *p, int len) {
  for (int i = 0; i < 4; i++) p[i] = (unsigned char)(len >> (8 * i));
}

static int getLen(const unsigned char *p) {
  return (int)(p[0] | p[1] << 8 | p[2] << 16 | (unsigned)p[3] << 24);
}

int BioUtil_ToStandTemplate(const unsigned char *bioTmp, int bioTmpLen, unsigned char *standTmp,
                            int *standTmpLen, const char *propertyDesc) {
  if (bioTmp == NULL || bioTmpLen <= 0 || propertyDesc == NULL || *propertyDesc == '\0') {
    return ERR_BAD_ARGUMENT;
  }
  int descLen = (int)strlen(propertyDesc);
  int len = 12 + descLen + bioTmpLen;
  if (len > *standTmpLen) return ERR_BUFFER_TOO_SMALL;
  memcpy(standTmp, marker, 4);
  putLen(standTmp + 4, descLen);
  memcpy(standTmp + 8, propertyDesc, descLen);
  putLen(standTmp + 8 + descLen, bioTmpLen);
  memcpy(standTmp + 12 + descLen, bioTmp, bioTmpLen);
  *standTmpLen = len;
  return 0;
}

/* Reads the standard template at *index and moves *index past it. */
int BioUtil_FromStandTemplate(const unsigned char *standTmp, unsigned char *bioTmp,
                              int *bioTmpLen, int *index) {
  if (*index < 0) return ERR_BAD_ARGUMENT;
  const unsigned char *p = standTmp + *index;
  if (memcmp(p, marker, 4) != 0) return ERR_NOT_STANDARD_TEMPLATE;
  int descLen = getLen(p + 4);
  int len = getLen(p + 8 + descLen);
  if (len > *bioTmpLen) return ERR_BUFFER_TOO_SMALL;
  memcpy(bioTmp, p + 12 + descLen, len);
  *bioTmpLen = len;
  *index += 12 + descLen + len;
  return 0;
}

int BioUtil_GetStandTemplateDesc(const unsigned char *standTmp, unsigned char *desc, int maxLen) {
  if (memcmp(standTmp, marker, 4) != 0) return ERR_NOT_STANDARD_TEMPLATE;
  int descLen = getLen(standTmp + 4);
  if (descLen > maxLen) return ERR_BUFFER_TOO_SMALL;
  memcpy(desc, standTmp + 8, descLen);
  return 0;
}

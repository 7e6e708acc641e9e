/*
 * Challenge modes of CYkLib.writeChallengeBegin: a Yubico OTP or an HMAC-SHA1 response.
 */
public enum YKLIB_CHAL_MODE {
  YKLIB_CHAL_OTP,
  YKLIB_CHAL_HMAC
}

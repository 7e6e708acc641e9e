/*
 * STAND-IN, not the real thing: the native YubiKey library and the YubiKeys on its ports can't be
 * had here. This file takes the place of the library's entry points so that the wrapper in
 * YubikeyLibNET/src and KeyProgrammer run. CYkLib, CONFIG and STATUS records are managed objects behind
 * their IntPtr handles. YKLIB_STANDIN_KEYS (default 1) says how many keys are plugged in, each on
 * its own port with its own serial number and both slots empty. A key keeps what is written to its
 * slots for the life of the process, ignores a write to a slot protected by an access code unless
 * the code is given, and answers an HMAC-SHA1 challenge with the secret of the slot. The constants
 * are the values of the public headers ykdef.h and yklib.h.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal class YubikeyLibDLLPINVOKE {
  class Config {
    public byte[] _fixed = new byte[16], uid = new byte[6], key = new byte[16], accCode = new byte[6], rfu = new byte[2];
    public byte fixedSize, extFlags, tktFlags, cfgFlags;
    public ushort crc;

    public Config Copy() {
      Config copy = (Config)MemberwiseClone();
      copy._fixed = (byte[])_fixed.Clone();
      copy.uid = (byte[])uid.Clone();
      copy.key = (byte[])key.Clone();
      copy.accCode = (byte[])accCode.Clone();
      copy.rfu = (byte[])rfu.Clone();
      return copy;
    }

    // The 20-byte HMAC-SHA1 secret: the key followed by the first 4 bytes of the uid.
    public byte[] Secret() {
      byte[] secret = new byte[20];
      Array.Copy(key, secret, 16);
      Array.Copy(uid, 0, secret, 16, 4);
      return secret;
    }
  }

  class Status {
    public byte versionMajor, versionMinor, versionBuild, pgmSeq;
    public ushort touchLevel;
  }

  class Key {
    public string port;
    public IntPtr portName;
    public uint serial;
    public Config[] slots = new Config[2];
    public byte pgmSeq;
  }

  class Lib {
    public Key key;
    public byte[] response;
  }

  static readonly Key[] keys = PlugIn(int.Parse(Environment.GetEnvironmentVariable("YKLIB_STANDIN_KEYS") ?? "1"));

  static Key[] PlugIn(int count) {
    Key[] plugged = new Key[count];
    for (int i = 0; i < count; i++) {
      plugged[i] = new Key { port = "YubiKey stand-in " + (i + 1), serial = (uint)(1000001 + i) };
      plugged[i].portName = Marshal.StringToHGlobalUni(plugged[i].port);
    }
    return plugged;
  }

  static IntPtr New(object record) { return GCHandle.ToIntPtr(GCHandle.Alloc(record)); }
  static void Delete(HandleRef h) { GCHandle.FromIntPtr(h.Handle).Free(); }
  static T Get<T>(HandleRef h) where T : class {
    return h.Handle == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(h.Handle).Target;
  }

  // Byte-array fields keep their native sizes: a value is cut or zero-padded to fit.
  static void Set(byte[] field, byte[] value) {
    Array.Clear(field, 0, field.Length);
    Array.Copy(value, field, Math.Min(value.Length, field.Length));
  }

  static bool IsZero(byte[] bytes) { return Array.TrueForAll(bytes, b => b == 0); }

  static int Open(HandleRef h, int index) {
    if (index < 0 || index >= keys.Length) return (int)YKLIB_RC.YKLIB_NO_DEVICE;
    Get<Lib>(h).key = keys[index];
    return (int)YKLIB_RC.YKLIB_OK;
  }

  // No configuration clears the slot. A slot with an access code takes a write only with that code.
  static int Write(HandleRef h, byte slot, HandleRef cfg, byte[] curPasswd) {
    Lib lib = Get<Lib>(h);
    if (lib.key == null) return (int)YKLIB_RC.YKLIB_NOT_OPENED;
    if (slot > 1) return (int)YKLIB_RC.YKLIB_INVALID_PARAMETER;
    Key key = lib.key;
    lock (key) {
      Config stored = key.slots[slot];
      byte[] given = new byte[6];
      if (curPasswd != null) Set(given, curPasswd);
      if (stored == null || IsZero(stored.accCode) || stored.accCode.SequenceEqual(given)) {
        Config written = Get<Config>(cfg);
        key.slots[slot] = written == null ? null : written.Copy();
        key.pgmSeq = key.slots[0] == null && key.slots[1] == null ? (byte)0 : unchecked((byte)(key.pgmSeq + 1));
      }
    }
    lib.response = new byte[0];
    return (int)YKLIB_RC.YKLIB_PROCESSING;
  }

  static int Complete(HandleRef h, byte[] buffer, int length) {
    Lib lib = Get<Lib>(h);
    if (buffer != null && lib.response != null)
      Array.Copy(lib.response, buffer, Math.Min(lib.response.Length, Math.Min(length, buffer.Length)));
    lib.response = null;
    return (int)YKLIB_RC.YKLIB_OK;
  }

  // CYkLib
  public static IntPtr new_CYkLib() { return New(new Lib()); }
  public static void delete_CYkLib(HandleRef h) { Delete(h); }
  public static ushort CYkLib_enumPorts(HandleRef h) { return (ushort)keys.Length; }

  public static IntPtr CYkLib_getPortName__SWIG_0(HandleRef h, ushort portIndex) {
    return portIndex < keys.Length ? keys[portIndex].portName : IntPtr.Zero;
  }

  // Writes the name, NUL-terminated, into dst's own buffer, as the native library does.
  public static unsafe bool CYkLib_getPortName__SWIG_1(HandleRef h, ushort portIndex, string dst, uint dstSize) {
    if (portIndex >= keys.Length || dstSize == 0) return false;
    string name = keys[portIndex].port;
    fixed (char* p = dst) {
      for (int i = 0; i < dstSize && i < dst.Length; i++) p[i] = i < name.Length && i < dstSize - 1 ? name[i] : '\0';
    }
    return true;
  }

  public static int CYkLib_openKey__SWIG_0(HandleRef h, string portName) {
    return Open(h, Array.FindIndex(keys, k => k.port == portName.TrimEnd('\0')));
  }

  public static int CYkLib_openKey__SWIG_1(HandleRef h) {
    return keys.Length > 1 ? (int)YKLIB_RC.YKLIB_MORE_THAN_ONE : Open(h, 0);
  }

  public static int CYkLib_openKey__SWIG_2(HandleRef h, ushort portIndex) { return Open(h, portIndex); }

  public static int CYkLib_closeKey(HandleRef h) {
    Get<Lib>(h).key = null;
    return (int)YKLIB_RC.YKLIB_OK;
  }

  public static int CYkLib_readStatus(HandleRef h, HandleRef sp) {
    Key key = Get<Lib>(h).key;
    Status status = Get<Status>(sp);
    if (key == null) return (int)YKLIB_RC.YKLIB_NOT_OPENED;
    if (status == null) return (int)YKLIB_RC.YKLIB_INVALID_PARAMETER;
    lock (key) {
      status.versionMajor = 2;
      status.versionMinor = 4;
      status.versionBuild = 3;
      status.pgmSeq = key.pgmSeq;
      status.touchLevel = (ushort)((key.slots[0] != null ? CONFIG1_VALID_get() : 0) | (key.slots[1] != null ? CONFIG2_VALID_get() : 0));
    }
    return (int)YKLIB_RC.YKLIB_OK;
  }

  public static int CYkLib_isSlotConfigured(HandleRef h, byte slot, HandleRef sp) {
    Status status = Get<Status>(sp);
    if (status == null || slot > 1) return (int)YKLIB_RC.YKLIB_INVALID_PARAMETER;
    int valid = slot == 0 ? CONFIG1_VALID_get() : CONFIG2_VALID_get();
    return (int)((status.touchLevel & valid) != 0 ? YKLIB_RC.YKLIB_OK : YKLIB_RC.YKLIB_NOT_CONFIGURED);
  }

  public static int CYkLib_setKey160(HandleRef h, HandleRef cfg, byte[] key) {
    Config config = Get<Config>(cfg);
    Array.Copy(key, config.key, 16);
    Array.Copy(key, 16, config.uid, 0, 4);
    return (int)YKLIB_RC.YKLIB_OK;
  }

  // The OATH moving factor, in steps of 16, goes big-endian into the last two uid bytes.
  public static int CYkLib_setMovingFactor(HandleRef h, HandleRef cfg, uint seed) {
    Config config = Get<Config>(cfg);
    config.uid[4] = (byte)(seed / 16 >> 8);
    config.uid[5] = (byte)(seed / 16);
    return (int)YKLIB_RC.YKLIB_OK;
  }

  public static int CYkLib_writeConfigBegin__SWIG_0(HandleRef h, byte slot, HandleRef cfg, byte[] curPasswd) { return Write(h, slot, cfg, curPasswd); }
  public static int CYkLib_writeConfigBegin__SWIG_1(HandleRef h, byte slot, HandleRef cfg) { return Write(h, slot, cfg, null); }
  public static int CYkLib_writeConfigBegin__SWIG_2(HandleRef h, byte slot) { return Write(h, slot, new HandleRef(null, IntPtr.Zero), null); }

  // The serial number, most significant byte first.
  public static int CYkLib_readSerialBegin(HandleRef h) {
    Lib lib = Get<Lib>(h);
    if (lib.key == null) return (int)YKLIB_RC.YKLIB_NOT_OPENED;
    uint serial = lib.key.serial;
    lib.response = new byte[] { (byte)(serial >> 24), (byte)(serial >> 16), (byte)(serial >> 8), (byte)serial };
    return (int)YKLIB_RC.YKLIB_PROCESSING;
  }

  // Only HMAC-SHA1 challenges, to a slot set up for them, are answered.
  public static int CYkLib_writeChallengeBegin(HandleRef h, byte slot, int mode, byte[] chal, uint chalLen) {
    Lib lib = Get<Lib>(h);
    if (lib.key == null) return (int)YKLIB_RC.YKLIB_NOT_OPENED;
    if (slot > 1 || mode != (int)YKLIB_CHAL_MODE.YKLIB_CHAL_HMAC) return (int)YKLIB_RC.YKLIB_INVALID_PARAMETER;
    Config config;
    lock (lib.key) config = lib.key.slots[slot];
    if (config == null || (config.tktFlags & TKTFLAG_CHAL_RESP_get()) == 0 || (config.cfgFlags & CFGFLAG_CHAL_MASK_get()) != CFGFLAG_CHAL_HMAC_get())
      return (int)YKLIB_RC.YKLIB_NOT_CONFIGURED;
    using (HMACSHA1 hmac = new HMACSHA1(config.Secret())) {
      lib.response = hmac.ComputeHash(chal, 0, (int)chalLen);
    }
    return (int)YKLIB_RC.YKLIB_PROCESSING;
  }

  public static int CYkLib_abortPendingRequest(HandleRef h) {
    Get<Lib>(h).response = null;
    return (int)YKLIB_RC.YKLIB_OK;
  }

  // A stand-in key never waits for a touch, so no time is left on the timer.
  public static int CYkLib_waitForCompletion__SWIG_0(HandleRef h, ushort maxWait, byte[] respBuffer, byte respLen, HandleRef timerVal) {
    if (timerVal.Handle != IntPtr.Zero) Marshal.WriteInt16(timerVal.Handle, 0);
    return Complete(h, respBuffer, respLen);
  }
  public static int CYkLib_waitForCompletion__SWIG_1(HandleRef h, ushort maxWait, byte[] respBuffer, byte respLen) { return Complete(h, respBuffer, respLen); }
  public static int CYkLib_waitForCompletion__SWIG_2(HandleRef h, ushort maxWait, byte[] respBuffer) { return Complete(h, respBuffer, respBuffer.Length); }
  public static int CYkLib_waitForCompletion__SWIG_3(HandleRef h, ushort maxWait) { return Complete(h, null, 0); }
  public static int CYkLib_waitForCompletion__SWIG_4(HandleRef h) { return Complete(h, null, 0); }

  // CONFIG
  public static IntPtr new_CONFIG() { return New(new Config()); }
  public static void delete_CONFIG(HandleRef h) { Delete(h); }
  public static void CONFIG__fixed_set(HandleRef h, byte[] value) { Set(Get<Config>(h)._fixed, value); }
  public static byte[] CONFIG__fixed_get(HandleRef h) { return (byte[])Get<Config>(h)._fixed.Clone(); }
  public static void CONFIG_uid_set(HandleRef h, byte[] value) { Set(Get<Config>(h).uid, value); }
  public static byte[] CONFIG_uid_get(HandleRef h) { return (byte[])Get<Config>(h).uid.Clone(); }
  public static void CONFIG_key_set(HandleRef h, byte[] value) { Set(Get<Config>(h).key, value); }
  public static byte[] CONFIG_key_get(HandleRef h) { return (byte[])Get<Config>(h).key.Clone(); }
  public static void CONFIG_accCode_set(HandleRef h, byte[] value) { Set(Get<Config>(h).accCode, value); }
  public static byte[] CONFIG_accCode_get(HandleRef h) { return (byte[])Get<Config>(h).accCode.Clone(); }
  public static void CONFIG_rfu_set(HandleRef h, byte[] value) { Set(Get<Config>(h).rfu, value); }
  public static byte[] CONFIG_rfu_get(HandleRef h) { return (byte[])Get<Config>(h).rfu.Clone(); }
  public static void CONFIG_fixedSize_set(HandleRef h, byte value) { Get<Config>(h).fixedSize = value; }
  public static byte CONFIG_fixedSize_get(HandleRef h) { return Get<Config>(h).fixedSize; }
  public static void CONFIG_extFlags_set(HandleRef h, byte value) { Get<Config>(h).extFlags = value; }
  public static byte CONFIG_extFlags_get(HandleRef h) { return Get<Config>(h).extFlags; }
  public static void CONFIG_tktFlags_set(HandleRef h, byte value) { Get<Config>(h).tktFlags = value; }
  public static byte CONFIG_tktFlags_get(HandleRef h) { return Get<Config>(h).tktFlags; }
  public static void CONFIG_cfgFlags_set(HandleRef h, byte value) { Get<Config>(h).cfgFlags = value; }
  public static byte CONFIG_cfgFlags_get(HandleRef h) { return Get<Config>(h).cfgFlags; }
  public static void CONFIG_crc_set(HandleRef h, ushort value) { Get<Config>(h).crc = value; }
  public static ushort CONFIG_crc_get(HandleRef h) { return Get<Config>(h).crc; }

  // STATUS
  public static IntPtr new_STATUS() { return New(new Status()); }
  public static void delete_STATUS(HandleRef h) { Delete(h); }
  public static void STATUS_versionMajor_set(HandleRef h, byte value) { Get<Status>(h).versionMajor = value; }
  public static byte STATUS_versionMajor_get(HandleRef h) { return Get<Status>(h).versionMajor; }
  public static void STATUS_versionMinor_set(HandleRef h, byte value) { Get<Status>(h).versionMinor = value; }
  public static byte STATUS_versionMinor_get(HandleRef h) { return Get<Status>(h).versionMinor; }
  public static void STATUS_versionBuild_set(HandleRef h, byte value) { Get<Status>(h).versionBuild = value; }
  public static byte STATUS_versionBuild_get(HandleRef h) { return Get<Status>(h).versionBuild; }
  public static void STATUS_pgmSeq_set(HandleRef h, byte value) { Get<Status>(h).pgmSeq = value; }
  public static byte STATUS_pgmSeq_get(HandleRef h) { return Get<Status>(h).pgmSeq; }
  public static void STATUS_touchLevel_set(HandleRef h, ushort value) { Get<Status>(h).touchLevel = value; }
  public static ushort STATUS_touchLevel_get(HandleRef h) { return Get<Status>(h).touchLevel; }

  // Constants of ykdef.h
  public static int SLOT_CONFIG_get() { return 0x01; }
  public static int SLOT_CONFIG2_get() { return 0x03; }
  public static int SLOT_UPDATE1_get() { return 0x04; }
  public static int SLOT_UPDATE2_get() { return 0x05; }
  public static int SLOT_SWAP_get() { return 0x06; }
  public static int SLOT_NDEF_get() { return 0x08; }
  public static int SLOT_NDEF2_get() { return 0x09; }
  public static int SLOT_DEVICE_SERIAL_get() { return 0x10; }
  public static int SLOT_DEVICE_CONFIG_get() { return 0x11; }
  public static int SLOT_SCAN_MAP_get() { return 0x12; }
  public static int SLOT_CHAL_OTP1_get() { return 0x20; }
  public static int SLOT_CHAL_OTP2_get() { return 0x28; }
  public static int SLOT_CHAL_HMAC1_get() { return 0x30; }
  public static int SLOT_CHAL_HMAC2_get() { return 0x38; }
  public static int RESP_ITEM_MASK_get() { return 0x07; }
  public static int RESP_TIMEOUT_WAIT_MASK_get() { return 0x1f; }
  public static int RESP_TIMEOUT_WAIT_FLAG_get() { return 0x20; }
  public static int RESP_PENDING_FLAG_get() { return 0x40; }
  public static int SLOT_WRITE_FLAG_get() { return 0x80; }
  public static int DUMMY_REPORT_WRITE_get() { return 0x8f; }
  public static int NEO_STARTUP_BUSY_get() { return 0x9f; }
  public static int SHA1_MAX_BLOCK_SIZE_get() { return 64; }
  public static int SHA1_DIGEST_SIZE_get() { return 20; }
  public static int SERIAL_NUMBER_SIZE_get() { return 4; }
  public static int SLOT_DATA_SIZE_get() { return 64; }
  public static int UID_SIZE_get() { return 6; }
  public static int TICKET_ACT_HIDRPT_get() { return 0x8000; }
  public static int TICKET_CTR_MASK_get() { return 0x7fff; }
  public static int FIXED_SIZE_get() { return 16; }
  public static int KEY_SIZE_get() { return 16; }
  public static int KEY_SIZE_OATH_get() { return 20; }
  public static int ACC_CODE_SIZE_get() { return 6; }
  public static int TKTFLAG_TAB_FIRST_get() { return 0x01; }
  public static int TKTFLAG_APPEND_TAB1_get() { return 0x02; }
  public static int TKTFLAG_APPEND_TAB2_get() { return 0x04; }
  public static int TKTFLAG_APPEND_DELAY1_get() { return 0x08; }
  public static int TKTFLAG_APPEND_DELAY2_get() { return 0x10; }
  public static int TKTFLAG_APPEND_CR_get() { return 0x20; }
  public static int TKTFLAG_PROTECT_CFG2_get() { return 0x80; }
  public static int CFGFLAG_SEND_REF_get() { return 0x01; }
  public static int CFGFLAG_PACING_10MS_get() { return 0x04; }
  public static int CFGFLAG_PACING_20MS_get() { return 0x08; }
  public static int CFGFLAG_STATIC_TICKET_get() { return 0x20; }
  public static int CFGFLAG_TICKET_FIRST_get() { return 0x02; }
  public static int CFGFLAG_ALLOW_HIDTRIG_get() { return 0x10; }
  public static int CFGFLAG_SHORT_TICKET_get() { return 0x02; }
  public static int CFGFLAG_STRONG_PW1_get() { return 0x10; }
  public static int CFGFLAG_STRONG_PW2_get() { return 0x40; }
  public static int CFGFLAG_MAN_UPDATE_get() { return 0x80; }
  public static int TKTFLAG_OATH_HOTP_get() { return 0x40; }
  public static int CFGFLAG_OATH_HOTP8_get() { return 0x02; }
  public static int CFGFLAG_OATH_FIXED_MODHEX1_get() { return 0x10; }
  public static int CFGFLAG_OATH_FIXED_MODHEX2_get() { return 0x40; }
  public static int CFGFLAG_OATH_FIXED_MODHEX_get() { return 0x50; }
  public static int CFGFLAG_OATH_FIXED_MASK_get() { return 0x50; }
  public static int TKTFLAG_CHAL_RESP_get() { return 0x40; }
  public static int CFGFLAG_CHAL_YUBICO_get() { return 0x20; }
  public static int CFGFLAG_CHAL_MASK_get() { return 0x22; }
  public static int CFGFLAG_CHAL_HMAC_get() { return 0x22; }
  public static int CFGFLAG_HMAC_LT64_get() { return 0x04; }
  public static int CFGFLAG_CHAL_BTN_TRIG_get() { return 0x08; }
  public static int EXTFLAG_SERIAL_BTN_VISIBLE_get() { return 0x01; }
  public static int EXTFLAG_SERIAL_USB_VISIBLE_get() { return 0x02; }
  public static int EXTFLAG_SERIAL_API_VISIBLE_get() { return 0x04; }
  public static int EXTFLAG_USE_NUMERIC_KEYPAD_get() { return 0x08; }
  public static int EXTFLAG_FAST_TRIG_get() { return 0x10; }
  public static int EXTFLAG_ALLOW_UPDATE_get() { return 0x20; }
  public static int EXTFLAG_DORMANT_get() { return 0x40; }
  public static int EXTFLAG_LED_INV_get() { return 0x80; }
  public static int TKTFLAG_UPDATE_MASK_get() { return 0x3f; }
  public static int CFGFLAG_UPDATE_MASK_get() { return 0x0c; }
  public static int EXTFLAG_UPDATE_MASK_get() { return 0xff; }
  public static int NDEF_DATA_SIZE_get() { return 54; }
  public static int MODE_OTP_get() { return 0x00; }
  public static int MODE_CCID_get() { return 0x01; }
  public static int MODE_OTP_CCID_get() { return 0x02; }
  public static int MODE_MASK_get() { return 0x03; }
  public static int MODE_FLAG_EJECT_get() { return 0x80; }
  public static int DEFAULT_CHAL_TIMEOUT_get() { return 15; }
  public static string SCAN_MAP_get() { return "cbdefghijklnrtuvCBDEFGHIJKLNRTUV0123456789\t\r"; }
  public static int SHIFT_FLAG_get() { return 0x80; }
  public static int CONFIG1_VALID_get() { return 0x01; }
  public static int CONFIG2_VALID_get() { return 0x02; }
  public static int CONFIG1_TOUCH_get() { return 0x04; }
  public static int CONFIG2_TOUCH_get() { return 0x08; }
  public static int CONFIG_LED_INV_get() { return 0x10; }
  public static int CONFIG_STATUS_MASK_get() { return 0x1f; }
  public static string MODHEX_MAP_get() { return "cbdefghijklnrtuv"; }
  public static int YUBICO_VID_get() { return 0x1050; }
  public static int YUBIKEY_PID_get() { return 0x0010; }
  public static int NEO_OTP_PID_get() { return 0x0110; }
  public static int NEO_OTP_CCID_PID_get() { return 0x0111; }
  public static int NEO_CCID_PID_get() { return 0x0112; }
  public static int NEO_U2F_PID_get() { return 0x0113; }
  public static int NEO_OTP_U2F_PID_get() { return 0x0114; }
  public static int NEO_CCID_U2F_PID_get() { return 0x0115; }
  public static int NEO_OTP_CCID_U2F_PID_get() { return 0x0116; }
  public static int YUBIKEY_PLUS_PID_get() { return 0x0410; }
  public static int YK4_OTP_PID_get() { return 0x0401; }
  public static int YK4_OTP_U2F_PID_get() { return 0x0403; }
  public static int YK4_OTP_CCID_PID_get() { return 0x0405; }
  public static int YK4_OTP_U2F_CCID_PID_get() { return 0x0407; }

  // Constants of yklib.h
  public static int YKLIB_NO_WAIT_get() { return 0; }
  public static int YKLIB_MAX_SERIAL_WAIT_get() { return 50; }
  public static int YKLIB_MAX_CHAL_WAIT_get() { return 120; }
  public static int YKLIB_MAX_WRITE_WAIT_get() { return 600; }
  public static int YKLIB_FIRST_SLOT_get() { return 0; }
  public static int YKLIB_SECOND_SLOT_get() { return 1; }
}

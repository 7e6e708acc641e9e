/*
 * Wraps one native library object and forwards each method to a matching P/Invoke entry point,
 * converting each integer result into a YKLIB_RC value. The configuration and status methods take
 * CONFIG and STATUS wrappers and pass only their native pointers. A null or disposed wrapper
 * therefore reaches the native side as a zero pointer. The methods that write a configuration,
 * read the serial or write a challenge return only a status code. The waitForCompletion overloads
 * are the only calls here that take a response buffer.
 */
using System;
using System.Runtime.InteropServices;

public class CYkLib : IDisposable {
  /// <summary>
  /// Wrapping the pointer in a HandleRef keeps this wrapper reachable for the length of each native
  /// call. The finalizer therefore cannot delete the native object while a call is still using it.
  /// The pointer becomes zero once Dispose has run.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper created the native object through the public constructor and must
  /// delete it.
  /// </summary>
  protected bool   swigCMemOwn;
  internal CYkLib(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CYkLib obj) {
    // A null wrapper maps to a zero pointer, so passing null reaches native code as a null pointer
    // rather than throwing a NullReferenceException here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees the native object when an undisposed wrapper is collected.
  /// </summary>
  ~CYkLib() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes concurrent Dispose calls on one instance. The zero-handle check turns
    // every call after the first into a no-op apart from SuppressFinalize.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a second Dispose or a finalizer run cannot
          // delete the same native object twice.
          swigCMemOwn = false;
          YubikeyLibDLLPINVOKE.delete_CYkLib(swigCPtr);
        }
        // The pointer is zeroed even when this wrapper does not own it, so a borrowed pointer is
        // not kept after disposal.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native object and takes ownership of it, so Dispose or the finalizer will delete
  /// it.
  /// </summary>
  public CYkLib() : this(YubikeyLibDLLPINVOKE.new_CYkLib(), true) {
  }

  public ushort enumPorts() {
    ushort ret = YubikeyLibDLLPINVOKE.CYkLib_enumPorts(swigCPtr);
    return ret;
  }

  public string getPortName(ushort portIndex) {
    // PtrToStringUni reads UTF-16 characters up to the terminating null. A zero pointer yields
    // null rather than an empty string.
    string ret = Marshal.PtrToStringUni(YubikeyLibDLLPINVOKE.CYkLib_getPortName__SWIG_0(swigCPtr, portIndex));
    return ret;
  }

  public bool getPortName(ushort portIndex, string dst, uint dstSize) {
    bool ret = YubikeyLibDLLPINVOKE.CYkLib_getPortName__SWIG_1(swigCPtr, portIndex, dst, dstSize);
    return ret;
  }

  public YKLIB_RC openKey(string portName) {
    // The cast succeeds for any integer. A code with no named YKLIB_RC member becomes an unnamed
    // enum value, so callers cannot rely on a switch covering every result.
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_openKey__SWIG_0(swigCPtr, portName);
    return ret;
  }

  public YKLIB_RC openKey() {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_openKey__SWIG_1(swigCPtr);
    return ret;
  }

  public YKLIB_RC openKey(ushort portIndex) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_openKey__SWIG_2(swigCPtr, portIndex);
    return ret;
  }

  public YKLIB_RC closeKey() {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_closeKey(swigCPtr);
    return ret;
  }

  public YKLIB_RC readStatus(STATUS sp) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_readStatus(swigCPtr, STATUS.getCPtr(sp));
    return ret;
  }

  public YKLIB_RC isSlotConfigured(byte slot, STATUS sp) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_isSlotConfigured(swigCPtr, slot, STATUS.getCPtr(sp));
    return ret;
  }

  public YKLIB_RC setKey160(CONFIG cfg, byte[] key) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_setKey160(swigCPtr, CONFIG.getCPtr(cfg), key);
    return ret;
  }

  public YKLIB_RC setMovingFactor(CONFIG cfg, uint seed) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_setMovingFactor(swigCPtr, CONFIG.getCPtr(cfg), seed);
    return ret;
  }

  public YKLIB_RC writeConfigBegin(byte slot, CONFIG cfg, byte[] curPasswd) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_writeConfigBegin__SWIG_0(swigCPtr, slot, CONFIG.getCPtr(cfg), curPasswd);
    return ret;
  }

  public YKLIB_RC writeConfigBegin(byte slot, CONFIG cfg) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_writeConfigBegin__SWIG_1(swigCPtr, slot, CONFIG.getCPtr(cfg));
    return ret;
  }

  public YKLIB_RC writeConfigBegin(byte slot) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_writeConfigBegin__SWIG_2(swigCPtr, slot);
    return ret;
  }

  public YKLIB_RC readSerialBegin() {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_readSerialBegin(swigCPtr);
    return ret;
  }

  public YKLIB_RC writeChallengeBegin(byte slot, YKLIB_CHAL_MODE mode, byte[] chal, uint chalLen) {
    // The mode is passed as its underlying int. chalLen is sent as given and is not taken from
    // chal.Length. For example, a 6-byte challenge held in a 64-byte array is sent with chalLen 6.
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_writeChallengeBegin(swigCPtr, slot, (int)mode, chal, chalLen);
    return ret;
  }

  public YKLIB_RC abortPendingRequest() {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_abortPendingRequest(swigCPtr);
    return ret;
  }

  public YKLIB_RC waitForCompletion(ushort maxWait, byte[] respBuffer, byte respLen, SWIGTYPE_p_unsigned_short timerVal) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_waitForCompletion__SWIG_0(swigCPtr, maxWait, respBuffer, respLen, SWIGTYPE_p_unsigned_short.getCPtr(timerVal));
    return ret;
  }

  public YKLIB_RC waitForCompletion(ushort maxWait, byte[] respBuffer, byte respLen) {
    // respLen is a byte, so the declared response length is at most 255. Each shorter overload
    // calls its own native entry point instead of filling in defaults here.
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_waitForCompletion__SWIG_1(swigCPtr, maxWait, respBuffer, respLen);
    return ret;
  }

  public YKLIB_RC waitForCompletion(ushort maxWait, byte[] respBuffer) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_waitForCompletion__SWIG_2(swigCPtr, maxWait, respBuffer);
    return ret;
  }

  public YKLIB_RC waitForCompletion(ushort maxWait) {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_waitForCompletion__SWIG_3(swigCPtr, maxWait);
    return ret;
  }

  public YKLIB_RC waitForCompletion() {
    YKLIB_RC ret = (YKLIB_RC)YubikeyLibDLLPINVOKE.CYkLib_waitForCompletion__SWIG_4(swigCPtr);
    return ret;
  }

}

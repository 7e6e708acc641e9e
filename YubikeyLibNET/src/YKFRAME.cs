/*
 * Wraps a native frame record with payload, slot, crc and filler fields, each read and written
 * through a native call on every access. Ownership follows the same rule as the other record
 * wrappers: only an instance from the public constructor deletes its record, and it does so once.
 */
using System;
using System.Runtime.InteropServices;

public class YKFRAME : IDisposable {
  private HandleRef swigCPtr;
  protected bool   swigCMemOwn;
  internal YKFRAME(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(YKFRAME obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~YKFRAME() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          YubikeyLibDLLPINVOKE.delete_YKFRAME(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// payload and filler are passed as whole arrays with no length check here, so sizing them to the
  /// native fields is left to the caller.
  /// </summary>
  public byte[] payload {
    set {
      YubikeyLibDLLPINVOKE.YKFRAME_payload_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.YKFRAME_payload_get(swigCPtr);
    } 
  }

  /// <summary>
  /// The slot byte is stored as given, from 0 to 255.
  /// </summary>
  public byte slot {
    set {
      YubikeyLibDLLPINVOKE.YKFRAME_slot_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.YKFRAME_slot_get(swigCPtr);
      return ret;
    } 
  }

  public ushort crc {
    set {
      YubikeyLibDLLPINVOKE.YKFRAME_crc_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.YKFRAME_crc_get(swigCPtr);
      return ret;
    } 
  }

  public byte[] filler {
    set {
      YubikeyLibDLLPINVOKE.YKFRAME_filler_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.YKFRAME_filler_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Allocates a new native frame and takes ownership of it.
  /// </summary>
  public YKFRAME() : this(YubikeyLibDLLPINVOKE.new_YKFRAME(), true) {
  }

}

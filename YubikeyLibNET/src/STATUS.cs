/*
 * Wraps a native status record whose version bytes, pgmSeq and touchLevel go through a native call
 * on every get and set. CYkLib.readStatus and isSlotConfigured receive this record's native
 * pointer. A disposed STATUS reaches them as a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

public class STATUS : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set only by the public constructor path. It decides whether Dispose deletes the native record.
  /// </summary>
  protected bool   swigCMemOwn;
  internal STATUS(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(STATUS obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~STATUS() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          YubikeyLibDLLPINVOKE.delete_STATUS(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each version part is a separate byte, from 0 to 255, read with its own native call. Reading
  /// major, minor and build therefore makes three calls.
  /// </summary>
  public byte versionMajor {
    set {
      YubikeyLibDLLPINVOKE.STATUS_versionMajor_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.STATUS_versionMajor_get(swigCPtr);
      return ret;
    } 
  }

  public byte versionMinor {
    set {
      YubikeyLibDLLPINVOKE.STATUS_versionMinor_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.STATUS_versionMinor_get(swigCPtr);
      return ret;
    } 
  }

  public byte versionBuild {
    set {
      YubikeyLibDLLPINVOKE.STATUS_versionBuild_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.STATUS_versionBuild_get(swigCPtr);
      return ret;
    } 
  }

  public byte pgmSeq {
    set {
      YubikeyLibDLLPINVOKE.STATUS_pgmSeq_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.STATUS_pgmSeq_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// touchLevel is a ushort and is held as given, from 0 to 65535.
  /// </summary>
  public ushort touchLevel {
    set {
      YubikeyLibDLLPINVOKE.STATUS_touchLevel_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.STATUS_touchLevel_get(swigCPtr);
      return ret;
    } 
  }

  public STATUS() : this(YubikeyLibDLLPINVOKE.new_STATUS(), true) {
  }

}

/*
 * Holds a native configuration record and exposes each field as a property whose getter and setter
 * call straight into the native layer. The managed object caches nothing, so every read reflects
 * the native memory at that moment. CYkLib.setKey160, setMovingFactor and writeConfigBegin receive
 * this record's native pointer. Changes made through these properties and changes made by those
 * calls act on the same record.
 */
using System;
using System.Runtime.InteropServices;

public class CONFIG : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// As in CYkLib, only an instance built by the public constructor deletes its native record on
  /// Dispose.
  /// </summary>
  protected bool   swigCMemOwn;
  internal CONFIG(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CONFIG obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CONFIG() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          YubikeyLibDLLPINVOKE.delete_CONFIG(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Byte-array fields are read and written whole through the native layer. Nothing here checks the
  /// length, so matching the native field's size is left to the caller.
  /// </summary>
  public byte[] _fixed {
    set {
      YubikeyLibDLLPINVOKE.CONFIG__fixed_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.CONFIG__fixed_get(swigCPtr);
    } 
  }

  public byte[] uid {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_uid_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.CONFIG_uid_get(swigCPtr);
    } 
  }

  public byte[] key {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_key_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.CONFIG_key_get(swigCPtr);
    } 
  }

  public byte[] accCode {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_accCode_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.CONFIG_accCode_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Assigning an int to this byte property needs a cast. For example, (byte)300 stores 44, because
  /// the cast keeps only the low 8 bits.
  /// </summary>
  public byte fixedSize {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_fixedSize_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.CONFIG_fixedSize_get(swigCPtr);
      return ret;
    } 
  }

  public byte extFlags {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_extFlags_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.CONFIG_extFlags_get(swigCPtr);
      return ret;
    } 
  }

  public byte tktFlags {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_tktFlags_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.CONFIG_tktFlags_get(swigCPtr);
      return ret;
    } 
  }

  public byte cfgFlags {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_cfgFlags_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.CONFIG_cfgFlags_get(swigCPtr);
      return ret;
    } 
  }

  public byte[] rfu {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_rfu_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.CONFIG_rfu_get(swigCPtr);
    } 
  }

  /// <summary>
  /// The crc is stored exactly as given, from 0 to 65535. Nothing in this class computes it from
  /// the other fields.
  /// </summary>
  public ushort crc {
    set {
      YubikeyLibDLLPINVOKE.CONFIG_crc_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.CONFIG_crc_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native record and takes ownership, so disposing this wrapper frees it.
  /// </summary>
  public CONFIG() : this(YubikeyLibDLLPINVOKE.new_CONFIG(), true) {
  }

}

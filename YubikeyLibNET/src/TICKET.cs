/*
 * Wraps a native ticket record and exposes its uid, counters, tstpl, tstph, rnd and crc fields.
 * Each property get or set goes straight to the native memory, and nothing is held in the managed
 * object. An instance made with the public constructor owns its record and frees it on Dispose or
 * finalization. A wrapper made around an existing pointer without ownership only drops the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

public class TICKET : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership is cleared before the native delete, so repeated Dispose calls free the record at
  /// most once.
  /// </summary>
  protected bool   swigCMemOwn;
  internal TICKET(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TICKET obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TICKET() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          YubikeyLibDLLPINVOKE.delete_TICKET(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The uid array is passed whole, and its length is not checked here.
  /// </summary>
  public byte[] uid {
    set {
      YubikeyLibDLLPINVOKE.TICKET_uid_set(swigCPtr, value);
    } 
    get {
      return YubikeyLibDLLPINVOKE.TICKET_uid_get(swigCPtr);
    } 
  }

  /// <summary>
  /// useCtr is a ushort, so an int needs a cast. For example, (ushort)70000 stores 4464, which is
  /// 70000 minus 65536.
  /// </summary>
  public ushort useCtr {
    set {
      YubikeyLibDLLPINVOKE.TICKET_useCtr_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.TICKET_useCtr_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// tstpl and tstph are separate fields of different widths, and each is set with its own native
  /// call.
  /// </summary>
  public ushort tstpl {
    set {
      YubikeyLibDLLPINVOKE.TICKET_tstpl_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.TICKET_tstpl_get(swigCPtr);
      return ret;
    } 
  }

  public byte tstph {
    set {
      YubikeyLibDLLPINVOKE.TICKET_tstph_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.TICKET_tstph_get(swigCPtr);
      return ret;
    } 
  }

  public byte sessionCtr {
    set {
      YubikeyLibDLLPINVOKE.TICKET_sessionCtr_set(swigCPtr, value);
    } 
    get {
      byte ret = YubikeyLibDLLPINVOKE.TICKET_sessionCtr_get(swigCPtr);
      return ret;
    } 
  }

  public ushort rnd {
    set {
      YubikeyLibDLLPINVOKE.TICKET_rnd_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.TICKET_rnd_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The crc is stored as given, and nothing here derives it from the other fields.
  /// </summary>
  public ushort crc {
    set {
      YubikeyLibDLLPINVOKE.TICKET_crc_set(swigCPtr, value);
    } 
    get {
      ushort ret = YubikeyLibDLLPINVOKE.TICKET_crc_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native ticket and takes ownership of it.
  /// </summary>
  public TICKET() : this(YubikeyLibDLLPINVOKE.new_TICKET(), true) {
  }

}

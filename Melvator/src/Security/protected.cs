/*
 * Keeps sensitive byte buffers and AES keys encrypted in memory with ProtectedMemory, decrypting
 * them only into pinned arrays and wiping them when they are zeroed out. ProtectedResourceBase
 * runs Unprotect, Protect, GetWorkingData and ZeroOut under one lock and hands the actual work to
 * subclass hooks. ProtectedBytesBase supplies those hooks for an array whose length is a multiple
 * of 16, pinning it while it is decrypted. ProtectedBytes hands callers a pinned plain copy,
 * UnprotectedBytes, through GetWorkingData. AesKey is a plain key holder whose Protect and
 * Unprotect do nothing, while ProtectedAesKey overrides them to encrypt the key in place and pin
 * it while it is plain. Classes built on ProtectedResourceBase throw ObjectDisposedException once
 * ZeroOut has run.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Melvator.Security
{
    // -------------------- ProtectedResourceBase
    public abstract class
    ProtectedResourceBase<W> : CriticalFinalizerObject, IProtectedResource<W>
    where W : struct, IUnprotectedResource
    {
        /// <summary>
        /// Every public operation takes this one lock. Monitor locks are reentrant, so
        /// GetWorkingData can call Unprotect and Protect while it already holds the lock.
        /// </summary>
        object syncRoot = new object();
        /// <summary>
        /// Only subclasses change this flag, through the protected setter. The base methods only
        /// read it to decide whether a hook must run.
        /// </summary>
        bool isProtected;
        bool isDisposed;

        /// <summary>
        /// Wipes the data if the object is collected without being disposed. ZeroOut suppresses
        /// this finalizer once it has run.
        /// </summary>
        ~ProtectedResourceBase()
        {
            ZeroOut();
        }

        protected abstract void UnprotectInternal();
        protected abstract void GetWorkingDataInternal(out W data);
        protected abstract void ProtectInternal();
        protected abstract void ZeroOutInternal();

        public bool IsProtected {
            get { return isProtected; }
            protected set { isProtected = value; }
        }

        public bool IsDisposed {
            get { return isDisposed; }
            protected set { isDisposed = value; }
        }

        protected object SyncRoot {
            get { return syncRoot; }
        }

        public void Unprotect()
        {
            lock (syncRoot) {
                CheckDisposed();
                // The hook is skipped when the data is already plain, so repeated calls do not
                // decrypt twice.
                if (isProtected) {
                    UnprotectInternal();
                }
            }
        }

        public void GetWorkingData(out W data)
        {
            lock (syncRoot) {
                CheckDisposed();
                W tmp;
                // The finally block re-protects the data even if decryption or the copy throws.
                // The resource therefore ends protected, even if it was unprotected before the
                // call.
                try {
                    Unprotect();
                    GetWorkingDataInternal(out tmp);
                } finally {
                    Protect();
                }
                data = tmp;
                // Overwrites the local copy with a default value once the data has been handed to
                // the caller.
                tmp = new W();
            }
        }

        public void Protect()
        {
            lock (syncRoot) {
                CheckDisposed();
                if (!isProtected) {
                    ProtectInternal();
                }
            }
        }

        public void ZeroOut()
        {
            lock (syncRoot) {
                // The disposed flag makes ZeroOut run only once, whether it comes from Dispose, a
                // direct call or the finalizer.
                if (!isDisposed) {
                    ZeroOutInternal();
                    isDisposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        void IDisposable.Dispose()
        {
            ZeroOut();
        }

        protected void CheckDisposed()
        {
            if (isDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }

    // -------------------- ProtectedAesKey
    public class
    ProtectedAesKey : AesKey
    {
        bool isProtected;
        GCHandle handle;

        /// <summary>
        /// The base constructor has already copied the key. Protect then encrypts that copy unless
        /// the caller marks it as already encrypted, so every new key starts out protected.
        /// </summary>
        public ProtectedAesKey(byte[] keyBytes, bool alreadyProtected)
            : base(keyBytes)
        {
            this.isProtected = alreadyProtected;
            Protect();
        }

        public override bool IsProtected {
            get { return isProtected; }
        }

        public override void ZeroOut()
        {
            base.ZeroOut();
            // Releases any pin left by Unprotect, so a zeroed key is not kept pinned.
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
        public override void Protect()
        {
            if (!isProtected) {
                // Encrypts KeyBytes in place before the array is unpinned, so the plain key never
                // sits in an unpinned array.
                ProtectedMemory.Protect(KeyBytes, MemoryProtectionScope.SameProcess);
                if (handle.IsAllocated) {
                    handle.Free();
                }
                isProtected = true;
            }
        }
        public override void Unprotect()
        {
            if (isProtected) {
                // Pins the array before decrypting, so the GC cannot relocate it and leave a plain
                // copy of the key behind.
                handle = GCHandle.Alloc(KeyBytes, GCHandleType.Pinned);
                ProtectedMemory.Unprotect(KeyBytes, MemoryProtectionScope.SameProcess);
                isProtected = false;
            }
        }

        /// <summary>
        /// An unprotected clone pins its own copy of the key rather than sharing the original's pin.
        /// </summary>
        public override AesKey Clone()
        {
            ProtectedAesKey clone = (ProtectedAesKey)base.Clone();
            // MemberwiseClone copied the original's handle and its protection flag. Replacing the
            // handle means the clone never frees the original's pin.
            clone.handle = handle.IsAllocated ? GCHandle.Alloc(clone.KeyBytes, GCHandleType.Pinned) : new GCHandle();
            return clone;
        }
    } // ProtectedAesKey

    // -------------------- ProtectedBytesBase
    public abstract class
    ProtectedBytesBase<W> : ProtectedResourceBase<W>
    where W : struct, IUnprotectedResource
    {
        MemoryProtectionScope scope;
        byte[] protectedData;
        GCHandle pin;

        public ProtectedBytesBase(byte[] bytes, bool alreadyProtected, MemoryProtectionScope scope)
        {
            if (bytes == null) {
                throw new ArgumentNullException("bytes");
            }
            // ProtectedMemory only accepts buffers whose length is a multiple of 16 bytes. For
            // example, 32 bytes passes and 30 bytes is rejected here.
            if (bytes.Length % 16 != 0) {
                throw new ArgumentException(
                    "The length of the protected data must be a multiple of 16: " + bytes.Length);
            }
            // The caller's array is kept by reference, not copied, so protection encrypts the
            // caller's buffer in place.
            this.protectedData = bytes;
            this.scope = scope;
            // The flag is set first because Protect skips its hook when the flag is already true.
            // Only data that is still plain gets encrypted.
            this.IsProtected = alreadyProtected;
            if (!alreadyProtected) {
                Protect();
            }
        }

        public ProtectedBytesBase(byte[] bytes, bool alreadyProtected)
            : this(bytes, alreadyProtected, MemoryProtectionScope.SameProcess)
        {
        }

        public byte[] ProtectedData {
            get {
                return protectedData;
            }
        }

        protected override void UnprotectInternal()
        {
            // Pins the array before decrypting, for the same reason as the key: a plain buffer
            // must not be moved by the GC.
            Pin();
            ProtectedMemory.Unprotect(protectedData, scope);
            this.IsProtected = false;
        }

        protected override void ProtectInternal()
        {
            ProtectedMemory.Protect(protectedData, scope);
            // The pin is released only after the data is encrypted again.
            Unpin();
            this.IsProtected = true;
        }

        protected override void ZeroOutInternal()
        {
            if (protectedData != null) {
                Array.Clear(protectedData, 0, protectedData.Length);
                // Setting the field to null afterwards makes a second call do nothing.
                Unpin();
                protectedData = null;
            }
        }

        void Pin()
        {
            // The new handle is taken before any old one is freed. A leftover pin is replaced and
            // logged as a warning.
            var newPin = GCHandle.Alloc(protectedData, GCHandleType.Pinned);
            if (pin.IsAllocated) {
                pin.Free();
                Trace.TraceWarning("Pinning already-pinned protected resource.");
            }
            pin = newPin;
        }

        void Unpin()
        {
            if (pin.IsAllocated) {
                pin.Free();
            }
        }
    } // ProtectedBytesBase

    // -------------------- ProtectedBytes
    public class
    ProtectedBytes : ProtectedBytesBase<UnprotectedBytes>
    {
        public ProtectedBytes(byte[] bytes, bool alreadyProtected, MemoryProtectionScope scope)
            : base(bytes, alreadyProtected, scope)
        {
        }

        public ProtectedBytes(byte[] bytes, bool alreadyProtected)
            : base(bytes, alreadyProtected)
        {
        }

        protected override void GetWorkingDataInternal(out UnprotectedBytes data)
        {
            // GetWorkingData calls this while the data is decrypted. The copy stays plain after
            // the resource protects itself again, and the caller must dispose it to wipe it.
            data = new UnprotectedBytes(this.ProtectedData);
        }
    } // ProtectedBytes

    // -------------------- UnprotectedBytes
    public struct
    UnprotectedBytes : IUnprotectedResource, IDisposable
    {
        GCHandle    handle;
        byte[]      data;

        public UnprotectedBytes(byte[] unprotectedData)
        {
            this.data = new byte[unprotectedData.Length];
            // The target array is pinned before the plain bytes are copied in, so they are never
            // written to movable memory. A null argument throws at the Length access.
            this.handle = GCHandle.Alloc(this.data, GCHandleType.Pinned);
            Array.ConstrainedCopy(unprotectedData, 0, this.data, 0, unprotectedData.Length);
        }

        public byte[] Data {
            get { return data; }
        }

        #region Implementation

        /// <summary>
        /// Copies of this struct share the same array, so wiping through one copy clears the data
        /// seen by all of them.
        /// </summary>
        public void Dispose()
        {
            if (data != null) {
                Array.Clear(data, 0, data.Length);
            }
            if (handle.IsAllocated) {
                handle.Free();
            }
        }

        #endregion
    } // UnprotectedBytes

    // -------------------- AesKey
    public class
    AesKey : IProtected, IDisposable, ICloneable
    {
        byte[] keyBytes;

        public AesKey(byte[] keyBytes)
        {
            if (keyBytes == null) {
                throw new ArgumentNullException("keyBytes");
            }
            // The resized result is cloned once more, so the field holds a new array that was
            // never handed to the caller.
            keyBytes = YubiAuth.YubiTokenDecoder.CloneAndResizeToMultiple(keyBytes, 16);
            this.keyBytes = (byte[])keyBytes.Clone();
        }

        public byte[] KeyBytes {
            get { return keyBytes; }
        }

        #region Implementation

        /// <summary>
        /// Will be overriden in subclasses.
        /// </summary>
        public virtual bool IsProtected {
            // A plain key always reports unprotected. ProtectedAesKey overrides this with its own
            // flag.
            get { return false; }
        }

        public virtual void Dispose()
        {
            ZeroOut();
        }

        /// <summary>
        /// Does nothing for a plain key. ProtectedAesKey overrides both Protect and Unprotect.
        /// </summary>
        public virtual void Protect()
        {
        }

        public virtual void Unprotect()
        {
        }

        public virtual void ZeroOut()
        {
            Array.Clear(keyBytes, 0, keyBytes.Length);
        }

        public virtual AesKey Clone()
        {
            AesKey clone = (AesKey)MemberwiseClone();
            // MemberwiseClone would share the key array. Copying it lets the clone and the
            // original be zeroed independently.
            clone.keyBytes = (byte[])keyBytes.Clone();
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    } // AesKey
}

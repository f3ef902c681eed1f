/*
 * InitializeModule moves through four phases: vtable, native, process and appdomain. It marks each
 * state Started then Completed, and writes that phase's failure text into r's message handle
 * before the phase begins. Process exit functions are set up only while processInitialized is
 * false, while the appdomain list is set up on every call. Each exit list is held as encoded begin
 * and end pointers with a size; its callback runs the list backwards through RunExitList and then
 * clears those fields. The lock object lives behind a GCHandle kept as a raw pointer, which three
 * helpers allocate, read and free.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The C++ runtime's start-up state and helpers that Module1's own code reads and calls.
internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for its lifetime, so native
    /// code may hold pointers to them.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static int __native_startup_state;
    [FixedAddressValueType]
    internal static bool nativeInitialized;
    [FixedAddressValueType]
    internal static bool initializationDone;
    [FixedAddressValueType]
    internal static bool processInitialized;
    [FixedAddressValueType]
    internal static int appDomainCount;
    [FixedAddressValueType]
    internal static bool nativeInitializedByModule;
    [FixedAddressValueType]
    internal static uint __exit_list_size;
    /// <summary>
    /// Begin and end of the process exit list, stored encoded; _exit_callback decodes and runs
    /// them.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_m;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_m;
    // The module's global code is managed: it has no native initializers.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNativeInitializers() {
        return false;
    }
    // Its per-process part is the process exit list.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasProcessInitializers() {
        return true;
    }
    internal static void InitializeNative() {
        if ((HasNativeInitializers() && !nativeInitialized)) {
            __native_startup_state = 2;
            nativeInitialized = true;
            nativeInitializedByModule = true;
        }
    }
    internal static unsafe void InitializeModule(CrtImplementationDetails.LanguageSupport* r) {
        // The handle always names the phase under way, so the text left in it when a step throws
        // tells which phase failed.
        HandleSetText((StringRoot*)r, "The C++ module failed to load during vtable initialization.\n");
        vtableState = CrtImplementationDetails.Progress.State.Started;
        vtableState = CrtImplementationDetails.Progress.State.Completed;
        HandleSetText((StringRoot*)r, "The C++ module failed to load during native initialization.\n");
        initState = CrtImplementationDetails.Progress.State.Started;
        // Default-domain setup runs only in the default AppDomain; other domains go straight to
        // Completed.
        if (AppDomain.CurrentDomain.IsDefaultAppDomain()) {
            InitializeDefaultDomain(r);
        }
        initState = CrtImplementationDetails.Progress.State.Completed;
        HandleSetText((StringRoot*)r, "The C++ module failed to load during process initialization.\n");
        processState = CrtImplementationDetails.Progress.State.Started;
        // HasProcessInitializers returns true, so processInitialized alone decides; once it is
        // set, later calls skip the process exit list.
        if ((HasProcessInitializers() && !processInitialized)) {
            _initatexit_m();
            processInitialized = true;
        }
        processState = CrtImplementationDetails.Progress.State.Completed;
        HandleSetText((StringRoot*)r, "The C++ module failed to load during appdomain initialization.\n");
        domainState = CrtImplementationDetails.Progress.State.Started;
        // Unlike the process list, the appdomain list is set up on every call.
        _initatexit_app_domain();
        domainState = CrtImplementationDetails.Progress.State.Completed;
        initialized = true;
        initializationDone = true;
        RegisterUnloadEvents(r);
        moduleLoaded = 1;
    }
    internal static unsafe void UninitializeDefaultDomain() {
        ExitCallback(null);
    }
    internal static unsafe void AllocateLockHandle(object value) {
        // A normal handle keeps value alive until FreeLockHandle; it is kept as a raw pointer so
        // that it fits lockHandle.
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }
    internal static unsafe object GetLockObject() {
        // Null before a handle is allocated or after it is freed.
        if ((lockHandle == null)) {
            return null;
        }
        return GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
    }
    internal static unsafe void FreeLockHandle() {
        if ((lockHandle != null)) {
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            // Clearing the pointer makes a second call do nothing instead of freeing the handle
            // again.
            lockHandle = null;
        }
    }
    internal static void ThrowVectorTooLong() {
        throw new InvalidOperationException("vector<T> too long");
    }
    internal static unsafe IntPtrRoot* AllocatorAllocate(std.allocator* r, uint count) {
        // Four bytes per element, the size of an IntPtrRoot: count 3 asks for 12 bytes.
        return (IntPtrRoot*)@new(count * 4);
    }
    internal static unsafe void _app_exit_callback() {
        if ((__exit_list_size_app_domain != 0)) {
            RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
        }
        // Cleared whether or not the list ran, so a second callback finds size 0 and runs nothing;
        // RunExitList has already freed the block these pointed at.
        __onexitbegin_app_domain = null;
        __onexitend_app_domain = null;
        __exit_list_size_app_domain = 0;
    }
    internal static unsafe void _exit_callback() {
        if ((__exit_list_size != 0)) {
            RunExitList(__onexitbegin_m, __onexitend_m);
        }
        // Same clearing as the appdomain callback, for the process list.
        __onexitbegin_m = null;
        __onexitend_m = null;
        __exit_list_size = 0;
    }
    // Calls an exit list's functions last to first, then frees the list.
    internal static unsafe void RunExitList(void* encodedBegin, void* encodedEnd) {
        var begin = (void**)_decode_pointer(encodedBegin);
        var end = (void**)_decode_pointer(encodedEnd);
        try {
            // end starts one past the last slot: with three slots it visits begin+2, begin+1 and
            // begin, then stops once end passes begin. A null begin runs nothing.
            while ((begin != null && --end >= begin)) {
                if ((*end != null && *end != _encoded_null())) {
                    // The slot is emptied before the call, so the function is not called again if
                    // the list is walked once more.
                    var function = (delegate*<void>)_decode_pointer(*end);
                    *end = _encoded_null();
                    function();
                }
            }
        }
        finally {
            // Runs even when a function throws, freeing the block from begin; the slots below the
            // failing one are then never called.
            Marshal.FreeHGlobal(new IntPtr(begin));
        }
    }
}

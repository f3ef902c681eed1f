using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The C++ runtime's start-up state and helpers that Module1's own code reads and calls.
internal partial class Module1 {
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static int __native_startup_state;
    [FixedAddressValueType]
    internal static bool ei;
    [FixedAddressValueType]
    internal static bool ej;
    [FixedAddressValueType]
    internal static bool ek;
    [FixedAddressValueType]
    internal static int el;
    [FixedAddressValueType]
    internal static bool et;
    [FixedAddressValueType]
    internal static uint ex;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* ey;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* ez;
    // The module's global code is managed: it has no native initializers.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jt() {
        return false;
    }
    // Its per-process part is the process exit list.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ju() {
        return true;
    }
    internal static void jx() {
        if ((jt() && !ei)) {
            __native_startup_state = 2;
            ei = true;
            et = true;
        }
    }
    internal static unsafe void kl(b.LanguageSupport* r) {
        HandleSetText((e*)r, "The C++ module failed to load during vtable initialization.\n");
        vtableState = b.Progress.State.Started;
        vtableState = b.Progress.State.Completed;
        HandleSetText((e*)r, "The C++ module failed to load during native initialization.\n");
        initState = b.Progress.State.Started;
        if (AppDomain.CurrentDomain.IsDefaultAppDomain()) {
            InitializeDefaultDomain(r);
        }
        initState = b.Progress.State.Completed;
        HandleSetText((e*)r, "The C++ module failed to load during process initialization.\n");
        processState = b.Progress.State.Started;
        if ((ju() && !ek)) {
            _initatexit_m();
            ek = true;
        }
        processState = b.Progress.State.Completed;
        HandleSetText((e*)r, "The C++ module failed to load during appdomain initialization.\n");
        domainState = b.Progress.State.Started;
        _initatexit_app_domain();
        domainState = b.Progress.State.Completed;
        initialized = true;
        ej = true;
        RegisterUnloadEvents(r);
        moduleLoaded = 1;
    }
    internal static unsafe void ko() {
        ExitCallback(null);
    }
    internal static unsafe void lb(object value) {
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }
    internal static unsafe object lc() {
        if ((lockHandle == null)) {
            return null;
        }
        return GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
    }
    internal static unsafe void ld() {
        if ((lockHandle != null)) {
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            lockHandle = null;
        }
    }
    internal static void nl() {
        throw new InvalidOperationException("vector<T> too long");
    }
    internal static unsafe bg* nn(std.bn* r, uint count) {
        return (bg*)@new(count * 4);
    }
    internal static unsafe void _app_exit_callback() {
        if ((__exit_list_size_app_domain != 0)) {
            RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
        }
        __onexitbegin_app_domain = null;
        __onexitend_app_domain = null;
        __exit_list_size_app_domain = 0;
    }
    internal static unsafe void _exit_callback() {
        if ((ex != 0)) {
            RunExitList(ey, ez);
        }
        ey = null;
        ez = null;
        ex = 0;
    }
    // Calls an exit list's functions last to first, then frees the list.
    internal static unsafe void RunExitList(void* encodedBegin, void* encodedEnd) {
        var begin = (void**)_decode_pointer(encodedBegin);
        var end = (void**)_decode_pointer(encodedEnd);
        try {
            while ((begin != null && --end >= begin)) {
                if ((*end != null && *end != _encoded_null())) {
                    var function = (delegate*<void>)_decode_pointer(*end);
                    *end = _encoded_null();
                    function();
                }
            }
        }
        finally {
            Marshal.FreeHGlobal(new IntPtr(begin));
        }
    }
}

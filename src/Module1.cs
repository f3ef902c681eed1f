/*
 * Supplies startup, shutdown and locking support for a module that mixes native and managed code,
 * imports native routines for strings, exceptions and memory, implements a vector of
 * handle-holding elements, and forwards events from a native debug client to a managed
 * DebugClient. Initialize counts the appdomain and keeps a failure message in a string held
 * through a GCHandle; if a later step throws, it runs Cleanup and then raises a module load
 * exception. DomainUnload and Cleanup decrement that count and uninitialize the default domain
 * when it reaches zero. The lock members share lockHandle and lockCount, and both exit-list
 * initializers go through InitializeLock. The vector and iterator helpers treat raw memory as
 * 32-bit fields: a vector keeps its first, last and end pointers at offsets 4, 8 and 12, an
 * iterator keeps its container at offset 0 and its element pointer at offset 4, and each element
 * is one 4-byte GCHandle value.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using FennoRia.WME.Debugger;
using wme_console;

internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for its whole lifetime, so
    /// native code can hold pointers to them. unloadStarted is a 0/1 flag; DomainUnload claims it
    /// with Interlocked.Exchange, so the unload work runs at most once until ResetUnloadStarted
    /// clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadStarted;
    /// <summary>
    /// Progress state of the initialization phase; ResetInitState returns it to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State initState;
    [FixedAddressValueType]
    internal static bool initialized;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State vtableState;
    /// <summary>
    /// DomainUnload does nothing while this is 0; ResetModuleLoaded sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleLoaded;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State domainState;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State processState;
    /// <summary>
    /// Capacity of the appdomain exit list, counted in entries. _initatexit_app_domain sets it to
    /// 32, which is its 128-byte block divided by 4 bytes per function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the appdomain exit list, stored encoded by _encode_pointer. Begin equal to end
    /// means the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw value of a GCHandle to the lock object, or null when no lock exists. lockCount counts
    /// the references taken through AddLockReference and InitializeLock.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;
    [FixedAddressValueType]
    internal static int lockCount;
    /// <summary>
    /// The pointers kept in the exit-list fields pass through _encode_pointer, so code reading them
    /// has to call _decode_pointer before using them.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = false, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_encode_pointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* _encode_pointer(void* pointer);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = false, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_decode_pointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* _decode_pointer(void* pointer);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = false, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_encoded_null")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* _encoded_null();
    /// <summary>
    /// Declared with MethodImplOptions.Unmanaged and no DllImport, so the body is native code and
    /// not an import from a named library; the same holds for __security_init_cookie.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// Takes a runtime error number.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_amsg_exit")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int errorNumber);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __security_init_cookie();
    /// <summary>
    /// Blocks the calling thread for the given number of milliseconds.
    /// </summary>
    [DllImport(@"KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"Sleep")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);
    /// <summary>
    /// Initialize passes the message held in its LanguageSupport handle together with the caught
    /// exception, or null when the thrown object was not an Exception.
    /// </summary>
    [DllImport(@"msvcm80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"ThrowModuleLoadException")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string errorMessage, Exception innerException);
    [DllImport(@"msvcm80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"ThrowModuleLoadException")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string errorMessage);
    [DllImport(@"msvcm80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"RaiseModuleLoadError")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RaiseModuleLoadError();
    /// <summary>
    /// Cleanup passes the failure that started the cleanup and the exception raised during the
    /// cleanup itself.
    /// </summary>
    [DllImport(@"msvcm80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"ThrowCleanupException")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowCleanupException(Exception innerException, Exception nestedException);
    /// <summary>
    /// RegisterUnloadEvents passes DomainUnload here.
    /// </summary>
    [DllImport(@"msvcm80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"RegisterModuleUninitializer")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler handler);
    /// <summary>
    /// ExitCallback calls this only when nativeInitializedByModule is set.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_cexit")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"?terminate@@YAXXZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__FrameUnwindFilter")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);
    /// <summary>
    /// Each StringConstruct overload builds a native string in the caller-supplied storage r and
    /// returns r. Storage built this way is released with StringDestruct, and the pointer from
    /// StringCStr points into r's storage.
    /// </summary>
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.@string* StringConstruct(std.@string* r);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBD@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.@string* StringConstruct(std.@string* r, sbyte* text);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV01@@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.@string* StringConstruct(std.@string* r, std.@string* other);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringDestruct(std.@string* r);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringCStr(std.@string* r);
    /// <summary>
    /// Wide-character counterpart of StringConstruct; pairs with WideStringDestruct, and
    /// WideStringCStr returns a pointer into r's storage.
    /// </summary>
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.wstring* WideStringConstruct(std.wstring* r);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@PB_W@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.wstring* WideStringConstruct(std.wstring* r, char* text);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??1?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WideStringDestruct(std.wstring* r);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"?c_str@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEPB_WXZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* WideStringCStr(std.wstring* r);
    /// <summary>
    /// Copies other into r and returns r.
    /// </summary>
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??4?$_String_val@DV?$allocator@D@std@@@std@@QAEAAV01@ABV01@@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std._String_val* Assign(std._String_val* r, std._String_val* other);
    [DllImport(@"MSVCP80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??4?$_String_val@_WV?$allocator@_W@std@@@std@@QAEAAV01@ABV01@@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std._WString_val* Assign(std._WString_val* r, std._WString_val* other);
    /// <summary>
    /// Reads the message of the native exception object r; LogicErrorWhat and RuntimeErrorWhat read
    /// their messages from a string field instead.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"?what@exception@std@@UBEPBDXZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* ExceptionWhat(std.exception* r);
    /// <summary>
    /// The vector and iterator helpers call this when a container or range check fails.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_invalid_parameter_noinfo")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();
    /// <summary>
    /// Allocates size bytes of native memory; such blocks are released through delete.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??2@YAPAXI@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0exception@std@@QAE@ABV01@@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ExceptionConstruct(std.exception* r, std.exception* other);
    /// <summary>
    /// Unlike the other exception imports, this one uses StdCall.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_CxxThrowException")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0exception@std@@QAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ExceptionConstruct(std.exception* r);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??1exception@std@@UAE@XZ")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionDestruct(std.exception* r);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??0exception@std@@QAE@ABQBD@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ExceptionConstruct(std.exception* r, sbyte** message);
    /// <summary>
    /// DeleteArray releases array allocations, while delete releases single-object allocations.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??_V@YAXPAX@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* pointer);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"??3@YAXPAX@Z")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* pointer);
    /// <summary>
    /// The exception-bookkeeping imports take untyped pointer and int arguments and pass them
    /// straight through to the native runtime.
    /// </summary>
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__CxxUnregisterExceptionObject")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__CxxQueryExceptionSize")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__CxxDetectRethrow")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__CxxRegisterExceptionObject")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"__CxxExceptionFilter")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [DllImport(@"MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true, PreserveSig = true, ThrowOnUnmappableChar = false, EntryPoint=@"_purecall")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();
    /// <summary>
    /// __native_dllmain_reason holds uint.MaxValue outside DllMain; any other value means a DllMain
    /// call is running.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain() {
        if ((__native_dllmain_reason != uint.MaxValue)) {
            return true;
        }
        else {
            return false;
        }
    }
    /// <summary>
    /// Reason 1 is the Windows process-attach notification.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach() {
        return (__native_dllmain_reason == 1);
    }
    /// <summary>
    /// Reason 0 is the Windows process-detach notification.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach() {
        return (__native_dllmain_reason == 0);
    }
    /// <summary>
    /// uint.MaxValue in __native_vcclrit_reason means that path is not active.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit() {
        if ((__native_vcclrit_reason != uint.MaxValue)) {
            return true;
        }
        else {
            return false;
        }
    }
    /// <summary>
    /// Managed code is refused only inside DllMain during process attach or detach. Traced: a
    /// reason of uint.MaxValue gives true; any active vcclrit reason gives true; a reason of 2
    /// gives true; a reason of 1 or 0 with vcclrit inactive gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode() {
        if ((__native_dllmain_reason == uint.MaxValue)) {
            return true;
        }
        if ((__native_vcclrit_reason != uint.MaxValue)) {
            return true;
        }
        return ((__native_dllmain_reason != 1) && (__native_dllmain_reason != 0));
    }
    /// <summary>
    /// Ignores cookie and returns 0.
    /// </summary>
    internal static unsafe int KeepAliveCallback(void* cookie) {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
    /// <summary>
    /// True when native initializers exist and have not run, or when process initializers exist,
    /// have not run, and __native_startup_state is 0. For example, if nativeInitialized is already
    /// true and there are no process initializers, the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        return ((HasNativeInitializers() && !nativeInitialized) || (HasProcessInitializers() && !processInitialized && __native_startup_state == 0));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationDone() {
        return initializationDone;
    }
    /// <summary>
    /// Each Reset method clears one state field on its own, so callers choose which phases to start
    /// over.
    /// </summary>
    internal static void ResetModuleLoaded() {
        moduleLoaded = 0;
    }
    internal static void ResetUnloadStarted() {
        unloadStarted = 0;
    }
    internal static void ResetInitialized() {
        initialized = false;
    }
    internal static void ResetDomainState() {
        domainState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetVtableState() {
        vtableState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetProcessState() {
        processState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetInitState() {
        initState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    /// <summary>
    /// The failure text is set before InitializeNative runs, so if that call throws, the message
    /// that Initialize reports names this phase.
    /// </summary>
    internal static unsafe void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* r) {
        HandleSetText((StringRoot*)r, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeNative();
    }
    /// <summary>
    /// Sets its phase text, then registers DomainUnload to run when the domain unloads.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* r) {
        HandleSetText((StringRoot*)r, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }
    internal static void RunAppExitCallback() {
        _app_exit_callback();
    }
    /// <summary>
    /// The native exit callback runs before the flags are cleared. _cexit runs and
    /// __native_startup_state goes back to 0 only if this module performed the native startup
    /// itself; the cookie is ignored and 0 is returned.
    /// </summary>
    internal static unsafe int ExitCallback(void* cookie) {
        _exit_callback();
        nativeInitialized = false;
        if (nativeInitializedByModule) {
            _cexit();
            __native_startup_state = 0;
            nativeInitializedByModule = false;
        }
        processInitialized = false;
        return 0;
    }
    /// <summary>
    /// Runs only once the module is loaded and only for the first caller to swap unloadStarted from
    /// 0 to 1. The appdomain count is decremented before the app exit callback so the
    /// last-reference result is known up front, and the default domain is uninitialized only when
    /// this was the last counted domain.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod()]
    internal static void DomainUnload(object source, EventArgs arguments) {
        if ((moduleLoaded != 0)) {
            if ((Interlocked.Exchange(ref unloadStarted, 1) == 0)) {
                var isLastReference = (Interlocked.Decrement(ref appDomainCount) == 0);
                _app_exit_callback();
                if (isLastReference) {
                    UninitializeDefaultDomain();
                }
            }
        }
    }
    /// <summary>
    /// Same decrement, exit callback and last-reference uninitialization as DomainUnload, but any
    /// failure is rethrown through ThrowCleanupException together with the innerException that
    /// caused the cleanup, so neither exception is lost.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough()]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* r, Exception innerException) {
        try {
            var isLastReference = (Interlocked.Decrement(ref appDomainCount) == 0);
            RunAppExitCallback();
            if (isLastReference) {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception nestedException) {
            ThrowCleanupException(innerException, nestedException);
        }
        catch {
            ThrowCleanupException(innerException, null);
        }
    }
    /// <summary>
    /// Sets a generic failure text, counts this appdomain, then runs InitializeModule, whose steps
    /// may replace the text with a more specific phase message.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough()]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* r) {
        var counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            HandleSetText((StringRoot*)r, "The C++ module failed to load.\n");
            {
                // The increment sits in the finally block of a constrained region, so a thread
                // abort cannot split it from setting counted. Cleanup later decrements only when
                // counted is true, which keeps appDomainCount balanced.
                RuntimeHelpers.PrepareConstrainedRegions();
                try {
                }
                finally {
                    Interlocked.Increment(ref appDomainCount);
                    counted = true;
                }
            }
            InitializeModule(r);
        }
        catch (Exception exception) {
            // The count is undone only if it was taken. The exception is then wrapped together
            // with whichever phase text was current when the failure happened.
            if (counted) {
                Cleanup(r, exception);
            }
            ThrowModuleLoadException(HandleGetText((StringRoot*)r), exception);
        }
        catch {
            // This catch takes thrown objects that are not Exception instances, so no inner
            // exception is passed on.
            if (counted) {
                Cleanup(r, null);
            }
            ThrowModuleLoadException(HandleGetText((StringRoot*)r), null);
        }
    }
    /// <summary>
    /// Gives the LanguageSupport storage its message handle; LanguageSupportDestruct releases it.
    /// </summary>
    internal static unsafe CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* r) {
        HandleAllocate((StringRoot*)r);
        return r;
    }
    internal static unsafe void LanguageSupportDestruct(CrtImplementationDetails.LanguageSupport* r) {
        HandleFree((StringRoot*)r);
    }
    /// <summary>
    /// Stores a new GCHandle, truncated to 32 bits, in the first 4 bytes of r. Its target stays
    /// null until HandleSetText sets one.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe StringRoot* HandleAllocate(StringRoot* r) {
        *((int*)r) = (int)(IntPtr)GCHandle.Alloc(null);
        return r;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot, so the slot no longer refers to the freed handle.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void HandleFree(StringRoot* r) {
        ((GCHandle)new IntPtr(*((int*)r))).Free();
        *((int*)r) = 0;
    }
    /// <summary>
    /// Replaces the target of the existing handle; no new handle is allocated, so repeated calls do
    /// not need matching frees.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe StringRoot* HandleSetText(StringRoot* r, string t) {
        var handle = (GCHandle)new IntPtr(*((int*)r));
        handle.Target = t;
        return r;
    }
    /// <summary>
    /// Returns the current message, or null if no text was ever set.
    /// </summary>
    internal static unsafe string HandleGetText(StringRoot* r) {
        return ((string)((GCHandle)new IntPtr(*((int*)r))).Target);
    }
    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, so null can signal that no lock has been
    /// allocated yet.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe ValueType GetLockHandle() {
        if ((lockHandle != null)) {
            return GCHandle.FromIntPtr(new IntPtr(lockHandle));
        }
        return null;
    }
    /// <summary>
    /// Clears lockHandle before AllocateLockHandle stores a handle for value.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void SetLockObject(object value) {
        lockHandle = null;
        AllocateLockHandle(value);
    }
    /// <summary>
    /// The lock exists only when GetLockObject yields a non-null object.
    /// </summary>
    [DebuggerStepThrough()]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LockExists() {
        if ((GetLockObject() != null)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Creates a new lock object and resets the count to 0 when none exists, then counts one more
    /// reference. Starting with no lock, the first call leaves lockCount at 1 and a second call
    /// leaves it at 2.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void AddLockReference() {
        if (!LockExists()) {
            var lockObject = new object();
            lockHandle = null;
            AllocateLockHandle(lockObject);
            lockCount = 0;
        }
        lockCount = (lockCount + 1);
    }
    /// <summary>
    /// The lock handle is freed when the count drops to exactly 0; for example, 1 becomes 0 and the
    /// handle is freed.
    /// </summary>
    [DebuggerStepThrough()]
    internal static void RemoveLockReference() {
        lockCount = (lockCount - 1);
        if ((lockCount == 0)) {
            FreeLockHandle();
        }
    }
    /// <summary>
    /// Monitor.Enter blocks until the lock is available and needs an existing lock object;
    /// TryEnterLock checks for one first.
    /// </summary>
    [DebuggerStepThrough()]
    internal static void EnterLock() {
        Monitor.Enter(GetLockObject());
    }
    [DebuggerStepThrough()]
    internal static void ExitLock() {
        Monitor.Exit(GetLockObject());
    }
    /// <summary>
    /// Returns false without waiting when no lock exists; otherwise blocks in Monitor.Enter and
    /// returns true.
    /// </summary>
    [DebuggerStepThrough()]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        var entered = false;
        if (LockExists()) {
            Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }
    /// <summary>
    /// Returns false when no lock exists, so callers can pair it with TryEnterLock.
    /// </summary>
    [DebuggerStepThrough()]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock() {
        var exited = false;
        if (LockExists()) {
            Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }
    /// <summary>
    /// Takes a reference, creating the lock if needed, and reports whether a lock object is now
    /// available.
    /// </summary>
    [DebuggerStepThrough()]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock() {
        AddLockReference();
        return LockExists();
    }
    /// <summary>
    /// Gives back the reference taken by InitializeLock; the handle is freed when lockCount reaches
    /// 0.
    /// </summary>
    [DebuggerStepThrough()]
    internal static void ReleaseLock() {
        lockCount = (lockCount - 1);
        if ((lockCount == 0)) {
            FreeLockHandle();
        }
    }
    /// <summary>
    /// Only after the lock is ready, allocates 128 bytes of unmanaged memory, which holds 32
    /// function pointers of 4 bytes each. Begin and end are set to the same encoded address,
    /// meaning an empty list. Returns 1 on success and 0 when no lock could be obtained.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe int _initatexit_m() {
        var result = 0;
        if (InitializeLock()) {
            var memory = Marshal.AllocHGlobal(128).ToPointer();
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(memory);
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32;
            result = 1;
        }
        return result;
    }
    /// <summary>
    /// Same layout as _initatexit_m but for the appdomain list. It returns 1 even when
    /// InitializeLock fails, in which case the list fields are left unchanged.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe int _initatexit_app_domain() {
        if (InitializeLock()) {
            var memory = Marshal.AllocHGlobal(128).ToPointer();
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(memory);
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        return 1;
    }
    /// <summary>
    /// Any type in this module yields the same module handle; ThisModule serves as the anchor.
    /// </summary>
    [DebuggerStepThrough()]
    internal static ModuleHandle GetThisModuleHandle() {
        return (typeof(CrtImplementationDetails.ThisModule)).Module.ModuleHandle;
    }
    /// <summary>
    /// Takes the pointer's numeric value as a metadata token, resolves it to a method in this
    /// module, and returns that method's native entry point.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken) {
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer().ToPointer();
    }
    /// <summary>
    /// Zeroes the container link in the first 4 bytes, leaving the iterator unattached.
    /// </summary>
    internal static unsafe std._Iterator_base* IteratorBaseConstruct(std._Iterator_base* r) {
        *((int*)r) = 0;
        return r;
    }
    /// <summary>
    /// Allocates nothing and returns _Where, so the object is built in place in storage the caller
    /// already owns.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where) {
        return _Where;
    }
    internal static unsafe void delete(void* r, void* s) {
    }
    /// <summary>
    /// The message string sits 12 bytes into the exception object, and its c_str pointer is
    /// returned. RuntimeErrorWhat reads the same offset.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* r) {
        return StringCStr((std.@string*)((nint)r + 12));
    }
    internal static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* r) {
        return StringCStr((std.@string*)((nint)r + 12));
    }
    /// <summary>
    /// Frees every element and the element storage. Then, only when bit 0 of s is set, releases the
    /// vector object itself, so s of 1 deletes and s of 0 only tidies.
    /// </summary>
    internal static unsafe void* VectorDeletingDestructor(std.vector* r, uint s) {
        VectorTidy(r);
        if (((s & 1) != 0)) {
            delete(r);
        }
        return r;
    }
    /// <summary>
    /// Clears first, last and end; an all-zero vector counts as empty with no storage. Offset 0 is
    /// not written.
    /// </summary>
    internal static unsafe std.vector* VectorConstruct(std.vector* r) {
        *(int*)((nint)r + 4) = 0;
        *(int*)((nint)r + 8) = 0;
        *(int*)((nint)r + 12) = 0;
        return r;
    }
    internal static unsafe void VectorDestruct(std.vector* r) {
        VectorTidy(r);
    }
    /// <summary>
    /// The iterator's container link is cleared before the first &lt;= last check, then pointed at
    /// r with the element pointer set to first.
    /// </summary>
    internal static unsafe std._Vector_iterator* VectorBegin(std.vector* r, std._Vector_iterator* s) {
        var first = (IntPtrRoot*)*(int*)((nint)r + 4);
        *((int*)s) = 0;
        if (!(((nuint)first <= (uint)*(int*)((nint)r + 8)))) {
            _invalid_parameter_noinfo();
        }
        *((int*)s) = (int)r;
        *(int*)((nint)s + 4) = (int)first;
        return s;
    }
    /// <summary>
    /// Same as VectorBegin but positions the iterator at last, the one-past-the-end element.
    /// </summary>
    internal static unsafe std._Vector_iterator* VectorEnd(std.vector* r, std._Vector_iterator* s) {
        var last = (IntPtrRoot*)*(int*)((nint)r + 8);
        *((int*)s) = 0;
        if (!(((uint)*(int*)((nint)r + 4) <= (nuint)last))) {
            _invalid_parameter_noinfo();
        }
        *((int*)s) = (int)r;
        *(int*)((nint)s + 4) = (int)last;
        return s;
    }
    /// <summary>
    /// Both iterators must belong to the same nonzero container, otherwise
    /// _invalid_parameter_noinfo runs; the comparison itself looks only at the element pointers at
    /// offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorNotEqual(std._Vector_const_iterator* r, std._Vector_const_iterator* _Right) {
        var container = (uint)(*((int*)r));
        if ((container == 0 || ((int)container != (*((int*)_Right))))) {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((nint)r + 4) != *(int*)((nint)_Right + 4));
    }
    /// <summary>
    /// Boxes t and stores a new GCHandle to the box in the first 4 bytes of r.
    /// </summary>
    internal static unsafe IntPtrRoot* HandleConstruct(IntPtrRoot* r, nint t) {
        *((int*)r) = (int)(IntPtr)GCHandle.Alloc((object)t);
        return r;
    }
    /// <summary>
    /// Allocates a second handle to the same target object as r, so s and r each own a handle that
    /// must be freed separately.
    /// </summary>
    [SpecialName()]
    internal static unsafe IntPtrRoot* HandleCopyConstruct(IntPtrRoot* s, IntPtrRoot* r) {
        *((int*)s) = (int)(IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*((int*)r))).Target);
        return s;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot so it no longer refers to the freed handle.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void HandleDestruct(IntPtrRoot* r) {
        ((GCHandle)new IntPtr(*((int*)r))).Free();
        *((int*)r) = 0;
    }
    /// <summary>
    /// Unboxes the handle's target back to nint.
    /// </summary>
    internal static unsafe nint HandleGetValue(IntPtrRoot* r) {
        return ((nint)((GCHandle)new IntPtr(*((int*)r))).Target);
    }
    /// <summary>
    /// Counts 4-byte slots between first and end, with no storage giving 0. With first at 0x1000
    /// and end at 0x1010, (0x10 &gt;&gt; 2) gives 4.
    /// </summary>
    internal static unsafe uint VectorCapacity(std.vector* r) {
        var first = (uint)(*(int*)((nint)r + 4));
        int capacity;
        if (first == 0) {
            capacity = 0;
        }
        else {
            capacity = ((*(int*)((nint)r + 12) - (int)first) >> 2);
        }
        return (uint)capacity;
    }
    /// <summary>
    /// Counts constructed elements between first and last. With first at 0x1000 and last at 0x1008,
    /// the size is 2.
    /// </summary>
    internal static unsafe uint VectorSize(std.vector* r) {
        var first = (uint)(*(int*)((nint)r + 4));
        int size;
        if (first == 0) {
            size = 0;
        }
        else {
            size = ((*(int*)((nint)r + 8) - (int)first) >> 2);
        }
        return (uint)size;
    }
    /// <summary>
    /// Resets the vector to empty first, so a zero capacity returns false with no storage
    /// allocated. On success first and last both point at the new block and end lies capacity × 4
    /// bytes further on: a capacity of 3 at 0x2000 puts end at 0x200C.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VectorAllocate(std.vector* r, uint _Capacity) {
        *(int*)((nint)r + 4) = 0;
        *(int*)((nint)r + 8) = 0;
        *(int*)((nint)r + 12) = 0;
        if ((_Capacity == 0)) {
            return false;
        }
        // 1073741823 elements of 4 bytes is 4294967292 bytes, the largest multiple of 4 that fits
        // in 32 bits, so a larger capacity would overflow the end-pointer arithmetic below.
        if ((1073741823 < _Capacity)) {
            ThrowVectorTooLong();
        }
        // first equal to last marks the new block as holding no constructed elements yet.
        var storage = AllocatorAllocate((std.allocator*)r, _Capacity);
        *(int*)((nint)r + 4) = (int)storage;
        *(int*)((nint)r + 8) = (int)storage;
        *(int*)((nint)r + 12) = (int)((int)_Capacity * 4 + (nint)storage);
        return true;
    }
    /// <summary>
    /// Frees the handle in every constructed element, releases the block, and resets the three
    /// pointers so the vector is empty and safe to tidy again.
    /// </summary>
    internal static unsafe void VectorTidy(std.vector* r) {
        var first = *(int*)((nint)r + 4);
        if ((first != 0)) {
            var last = (IntPtrRoot*)*(int*)((nint)r + 8);
            var current = (IntPtrRoot*)first;
            // Only the range [first, last) holds handles; slots between last and end were never
            // constructed and are left alone.
            if ((current != last)) {
                do {
                    {
                        ((GCHandle)new IntPtr(*((int*)current))).Free();
                        *((int*)current) = 0;
                        current = (IntPtrRoot*)((nint)current + 4);
                    }
                }
                while ((current != last));
            }
            delete((void*)*(int*)((nint)r + 4));
        }
        *(int*)((nint)r + 4) = 0;
        *(int*)((nint)r + 8) = 0;
        *(int*)((nint)r + 12) = 0;
    }
    /// <summary>
    /// The allocator has no state, so these wrap and construct helpers only return their first
    /// argument.
    /// </summary>
    internal static unsafe std._Wrap_alloc* AllocatorWrap(std._Wrap_alloc* r, std.allocator* _Al) {
        return r;
    }
    internal static unsafe std.allocator* AllocatorConstruct(std.allocator* r) {
        return r;
    }
    [SpecialName()]
    internal static unsafe std.allocator* AllocatorConstruct(std.allocator* r, std.allocator* s) {
        return r;
    }
    /// <summary>
    /// Checks as IteratorNotEqual does, then reports whether both iterators point at the same
    /// element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEqual(std._Vector_const_iterator* r, std._Vector_const_iterator* _Right) {
        var container = (uint)(*((int*)r));
        if ((container == 0 || ((int)container != (*((int*)_Right))))) {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((nint)r + 4) == *(int*)((nint)_Right + 4));
    }
    /// <summary>
    /// Accepts _Ptr only within [first, last] of _Pvector, so the one-past-the-end position is
    /// allowed; a null container or an out-of-range pointer reports an invalid parameter before the
    /// iterator is filled in.
    /// </summary>
    internal static unsafe std._Vector_iterator* IteratorConstruct(std._Vector_iterator* r, IntPtrRoot* _Ptr, std._Container_base* _Pvector) {
        *((int*)r) = 0;
        if (((_Pvector == null) || ((uint)*(int*)((nint)_Pvector + 4) > (nuint)_Ptr) || !((nuint)_Ptr <= (uint)*(int*)((nint)_Pvector + 8)))) {
            _invalid_parameter_noinfo();
        }
        *((int*)r) = (int)_Pvector;
        *(int*)((nint)r + 4) = (int)_Ptr;
        return r;
    }
    /// <summary>
    /// Same limit as the capacity check in VectorAllocate.
    /// </summary>
    internal static unsafe uint VectorMaxSize(std.vector* r) {
        return 1073741823;
    }
    /// <summary>
    /// Frees and zeroes each handle in [_First, _Last) without releasing the storage; r is not
    /// read.
    /// </summary>
    internal static unsafe void VectorDestroy(std.vector* r, IntPtrRoot* _First, IntPtrRoot* _Last) {
        var current = _First;
        if ((current != _Last)) {
            do {
                {
                    ((GCHandle)new IntPtr(*((int*)current))).Free();
                    *((int*)current) = 0;
                    current = (IntPtrRoot*)((nint)current + 4);
                }
            }
            while ((current != _Last));
        }
    }
    /// <summary>
    /// Releases the whole block; count is not needed because delete frees by address.
    /// </summary>
    internal static unsafe void AllocatorDeallocate(std.allocator* r, IntPtrRoot* _Ptr, uint count) {
        delete(_Ptr);
    }
    /// <summary>
    /// Same range checks and layout as IteratorConstruct, for the const iterator.
    /// </summary>
    internal static unsafe std._Vector_const_iterator* ConstIteratorConstruct(std._Vector_const_iterator* r, IntPtrRoot* _Ptr, std._Container_base* _Pvector) {
        *((int*)r) = 0;
        if (((_Pvector == null) || ((uint)*(int*)((nint)_Pvector + 4) > (nuint)_Ptr) || !((nuint)_Ptr <= (uint)*(int*)((nint)_Pvector + 8)))) {
            _invalid_parameter_noinfo();
        }
        *((int*)r) = (int)_Pvector;
        *(int*)((nint)r + 4) = (int)_Ptr;
        return r;
    }
    /// <summary>
    /// Byte distance divided by 4 gives an element count: element pointers at 0x1010 and 0x1004
    /// give 12 &gt;&gt; 2 = 3, and the reverse order gives -3.
    /// </summary>
    internal static unsafe int IteratorDifference(std._Vector_iterator* r, std._Vector_const_iterator* _Right) {
        var container = (uint)(*((int*)r));
        if ((container == 0 || ((int)container != (*((int*)_Right))))) {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((nint)r + 4) - *(int*)((nint)_Right + 4) >> 2);
    }
    /// <summary>
    /// Zeroes the stored pointer.
    /// </summary>
    internal static unsafe std.pointer* PointerConstruct(std.pointer* r) {
        *((int*)r) = 0;
        return r;
    }
    internal static unsafe uint AllocatorMaxSize(std.allocator* r) {
        return 1073741823;
    }
    /// <summary>
    /// Same container check and element arithmetic as IteratorDifference.
    /// </summary>
    internal static unsafe int ConstIteratorDifference(std._Vector_const_iterator* r, std._Vector_const_iterator* _Right) {
        var container = (uint)(*((int*)r));
        if ((container == 0 || ((int)container != (*((int*)_Right))))) {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((nint)r + 4) - *(int*)((nint)_Right + 4) >> 2);
    }
    /// <summary>
    /// Frees and zeroes each handle in [_First, _Last); an empty range does nothing.
    /// </summary>
    internal static unsafe void DestroyRange(IntPtrRoot* _First, IntPtrRoot* _Last, std.allocator* _Al) {
        var current = _First;
        if ((current != _Last)) {
            do {
                {
                    ((GCHandle)new IntPtr(*((int*)current))).Free();
                    *((int*)current) = 0;
                    current = (IntPtrRoot*)((nint)current + 4);
                }
            }
            while ((current != _Last));
        }
    }
    /// <summary>
    /// Forwards to Fill.
    /// </summary>
    internal static unsafe void FillRange(IntPtrRoot* _First, IntPtrRoot* _Last, IntPtrRoot* _Val) {
        Fill(_First, _Last, _Val);
    }
    /// <summary>
    /// Returns the raw element pointer the iterator holds.
    /// </summary>
    internal static unsafe IntPtrRoot* CheckedBase(IntPtrRoot** _It) {
        return *_It;
    }
    /// <summary>
    /// The tag helpers carry no data; they only select overloads.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* r, IntPtrRoot** s, IntPtrRoot** t) {
        return r;
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(IntPtrRoot** r, IntPtrRoot** s) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Same freeing loop as the three-argument overload, advancing _First directly.
    /// </summary>
    internal static unsafe void DestroyRange(IntPtrRoot* _First, IntPtrRoot* _Last, std.allocator* _Al, std._Nonscalar_ptr_iterator_tag tag) {
        if ((_First != _Last)) {
            do {
                {
                    ((GCHandle)new IntPtr(*((int*)_First))).Free();
                    *((int*)_First) = 0;
                    _First = (IntPtrRoot*)((nint)_First + 4);
                }
            }
            while ((_First != _Last));
        }
    }
    /// <summary>
    /// Assigns _Val's value into every existing handle in [_First, _Last) without allocating new
    /// handles.
    /// </summary>
    internal static unsafe void Fill(IntPtrRoot* _First, IntPtrRoot* _Last, IntPtrRoot* _Val) {
        if ((_First != _Last)) {
            do {
                {
                    // Each pass unboxes _Val's value and boxes it again when assigning Target, so
                    // every element receives its own box.
                    var value = (nint)((GCHandle)new IntPtr(*((int*)_Val))).Target;
                    var target = (GCHandle)new IntPtr(*((int*)_First));
                    target.Target = value;
                    _First = (IntPtrRoot*)((nint)_First + 4);
                }
            }
            while ((_First != _Last));
        }
    }
    internal static unsafe std._Undefined_move_tag MoveCategory(IntPtrRoot** r) {
        return default(std._Undefined_move_tag);
    }
    /// <summary>
    /// Allocates a fresh handle to _Val's target in the slot at _Ptr; a null _Ptr is skipped and
    /// still counts as constructed.
    /// </summary>
    internal static unsafe void AllocatorConstructElement(std.allocator* r, IntPtrRoot* _Ptr, IntPtrRoot* _Val) {
        var constructed = false;
        try {
            if ((_Ptr != null)) {
                *((int*)_Ptr) = (int)(IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*((int*)_Val))).Target);
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                // Runs only when the handle allocation threw; it resolves to the two-argument
                // delete, which does nothing, and the exception then propagates.
                delete(_Ptr, _Ptr);
            }
        }
    }
    /// <summary>
    /// Frees the element's handle and zeroes the slot.
    /// </summary>
    internal static unsafe void AllocatorDestroyElement(std.allocator* r, IntPtrRoot* _Ptr) {
        ((GCHandle)new IntPtr(*((int*)_Ptr))).Free();
        *((int*)_Ptr) = 0;
    }
    /// <summary>
    /// Copies r's value into s's existing handle and returns s; no new handle is allocated, so the
    /// handle counts stay the same.
    /// </summary>
    internal static unsafe IntPtrRoot* HandleAssign(IntPtrRoot* s, IntPtrRoot* r) {
        var value = (nint)((GCHandle)new IntPtr(*((int*)r))).Target;
        var target = (GCHandle)new IntPtr(*((int*)s));
        target.Target = value;
        return s;
    }
    internal static unsafe IntPtrRoot* CheckedBase(IntPtrRoot** _It, std._Unchanged_checked_iterator_base_type_tag tag) {
        return *_It;
    }
    /// <summary>
    /// Copies values forward into slots that already hold handles and returns the position just
    /// past the last slot written: three elements copied to 0x3000 return 0x300C.
    /// </summary>
    internal static unsafe IntPtrRoot* CopyRange(IntPtrRoot* _First, IntPtrRoot* _Last, IntPtrRoot* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        if ((_First != _Last)) {
            do {
                {
                    var value = (nint)((GCHandle)new IntPtr(*((int*)_First))).Target;
                    var target = (GCHandle)new IntPtr(*((int*)_Dest));
                    target.Target = value;
                    _Dest = (IntPtrRoot*)((nint)_Dest + 4);
                    _First = (IntPtrRoot*)((nint)_First + 4);
                }
            }
            while ((_First != _Last));
        }
        return _Dest;
    }
    /// <summary>
    /// Same as AllocatorConstructElement without the allocator argument.
    /// </summary>
    internal static unsafe void ConstructElement(IntPtrRoot* _Ptr, IntPtrRoot* _Val) {
        var constructed = false;
        try {
            if ((_Ptr != null)) {
                *((int*)_Ptr) = (int)(IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*((int*)_Val))).Target);
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete(_Ptr, _Ptr);
            }
        }
    }
    /// <summary>
    /// Frees the element's handle and zeroes the slot.
    /// </summary>
    internal static unsafe void DestroyElement(IntPtrRoot* _Ptr) {
        ((GCHandle)new IntPtr(*((int*)_Ptr))).Free();
        *((int*)_Ptr) = 0;
    }
    /// <summary>
    /// Frees the handle, then releases r's own memory only when bit 0 of s is set.
    /// </summary>
    internal static unsafe void* HandleDeletingDestructor(IntPtrRoot* r, uint s) {
        ((GCHandle)new IntPtr(*((int*)r))).Free();
        *((int*)r) = 0;
        if (((s & 1) != 0)) {
            delete(r);
        }
        return r;
    }
    /// <summary>
    /// Copies from the end toward the start, so a destination that overlaps the source further
    /// along is written only after the source slots it covers have been read. Returns the start of
    /// the written destination range.
    /// </summary>
    internal static unsafe IntPtrRoot* CopyBackwardRange(IntPtrRoot* _First, IntPtrRoot* _Last, IntPtrRoot* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag) {
        if ((_First != _Last)) {
            do {
                {
                    _Last = (IntPtrRoot*)((nint)_Last - 4);
                    _Dest = (IntPtrRoot*)((nint)_Dest - 4);
                    var value = (nint)((GCHandle)new IntPtr(*((int*)_Last))).Target;
                    var target = (GCHandle)new IntPtr(*((int*)_Dest));
                    target.Target = value;
                }
            }
            while ((_Last != _First));
        }
        return _Dest;
    }
    /// <summary>
    /// The native client keeps a GCHandle to its managed DebugClient 8 bytes into its layout; every
    /// forwarding callback reads it there and returns the DebugClient's answer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGameInit(CDebugClient* r) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).GameInit();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGameShutdown(CDebugClient* r) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).GameShutdown();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnGameTick(CDebugClient* r) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).GameTick();
    }
    /// <summary>
    /// The unsigned error code is reinterpreted as int and the null-terminated text is copied into
    /// a managed string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnLog(CDebugClient* r, uint ErrorCode, sbyte* Text) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).Log((int)ErrorCode, new string(Text));
    }
    /// <summary>
    /// Only script initialization receives a WmeScript wrapper; later callbacks identify the script
    /// by its raw pointer value alone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptInit(CDebugClient* r, IWmeDebugScript* Script) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptInit(new WmeScript(Script));
    }
    /// <summary>
    /// The parent script is passed as its raw pointer, and the event name is copied into a managed
    /// string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptEventThreadInit(CDebugClient* r, IWmeDebugScript* Script, IWmeDebugScript* ParentScript, sbyte* EventName) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptEventThreadInit(new WmeScript(Script), new IntPtr(ParentScript), new string(EventName));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptMethodThreadInit(CDebugClient* r, IWmeDebugScript* Script, IWmeDebugScript* ParentScript, sbyte* MethodName) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptMethodThreadInit(new WmeScript(Script), new IntPtr(ParentScript), new string(MethodName));
    }
    /// <summary>
    /// The raw script pointer is the only identifier passed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptShutdown(CDebugClient* r, IWmeDebugScript* Script) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptShutdown(new IntPtr(Script));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptChangeLine(CDebugClient* r, IWmeDebugScript* Script, int Line) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptChangeLine(new IntPtr(Script), Line);
    }
    /// <summary>
    /// ScopeID is reinterpreted as int, so values above int.MaxValue arrive negative: 4294967295
    /// becomes -1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptChangeScope(CDebugClient* r, IWmeDebugScript* Script, uint ScopeID) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptChangeScope(new IntPtr(Script), (int)ScopeID);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptShutdownScope(CDebugClient* r, IWmeDebugScript* Script, uint ScopeID) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptShutdownScope(new IntPtr(Script), (int)ScopeID);
    }
    /// <summary>
    /// Chooses the DebugClient method from Type: global variables carry no script, script variables
    /// add the script pointer, and scope variables add the script pointer and scope ID.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnVariableInit(CDebugClient* r, EWmeDebuggerVariableType Type, IWmeDebugScript* Script, uint ScopeID, IWmeDebugProp* Variable, sbyte* VariableName) {
        switch (Type) {
            case EWmeDebuggerVariableType.Global:
                return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).GlobalVariableInit(new WmeValue(Variable, VariableName));
            case EWmeDebuggerVariableType.Script:
                return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptVariableInit(new WmeValue(Variable, VariableName), new IntPtr(Script));
            case EWmeDebuggerVariableType.Scope:
                return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScopeVariableInit(new WmeValue(Variable, VariableName), new IntPtr(Script), (int)ScopeID);
        }
        // A variable type outside the three handled cases returns false without calling the
        // client.
        return false;
    }
    /// <summary>
    /// Both the variable and its new value are wrapped without names.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnVariableChangeValue(CDebugClient* r, IWmeDebugProp* Variable, IWmeDebugProp* Value) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).VariableChangeValue(new WmeValue(Variable), new WmeValue(Value));
    }
    /// <summary>
    /// Passes the raw script pointer and the line number.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnScriptHitBreakpoint(CDebugClient* r, IWmeDebugScript* Script, int Line) {
        return ((DebugClient)((GCHandle)new IntPtr(*(int*)((nint)r + 8))).Target).ScriptHitBreakpoint(new IntPtr(Script), Line);
    }
    /// <summary>
    /// Stores a new GCHandle whose target is null until ClientRootAssign sets a DebugClient.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe ClientRoot* ClientRootConstruct(ClientRoot* r) {
        *((int*)r) = (int)(IntPtr)GCHandle.Alloc(null);
        return r;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe void ClientRootDestruct(ClientRoot* r) {
        ((GCHandle)new IntPtr(*((int*)r))).Free();
        *((int*)r) = 0;
    }
    /// <summary>
    /// Replaces the target of the existing handle, so reassigning allocates nothing.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe ClientRoot* ClientRootAssign(ClientRoot* r, DebugClient t) {
        var handle = (GCHandle)new IntPtr(*((int*)r));
        handle.Target = t;
        return r;
    }
    /// <summary>
    /// Returns the current DebugClient, or null if none was assigned.
    /// </summary>
    internal static unsafe DebugClient ClientRootGet(ClientRoot* r) {
        return ((DebugClient)((GCHandle)new IntPtr(*((int*)r))).Target);
    }
}

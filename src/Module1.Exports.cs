/*
 * Registers a managed debug client with the engine's debug server and removes it again. Initialize
 * builds a shared table of fourteen callback pointers on its first call, then allocates an
 * unmanaged CDebugClient that points at that table, sets up its Client root to hold a new
 * DebugClient, and passes it to the server. Shutdown hands the same client back through the
 * server's second slot, tears down the root and frees the memory, and does nothing if no client is
 * stored.
 */
using System;
using System.Runtime.InteropServices;
using FennoRia.WME.Debugger;

// The plug-in's exports: the engine calls Initialize when it loads the debugger and Shutdown when it lets it go.
internal partial class Module1 {
    internal static unsafe void** g_DebugClientVtable;
    internal static unsafe CDebugClient* g_DebugClient;
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Initialize(IWmeDebugServer* Server) {
        // The table is built only on the first call and reused by later calls.
        if ((g_DebugClientVtable == null)) {
            var table = (void**)Marshal.AllocHGlobal(14 * sizeof(void*)).ToPointer();
            // Slot order is the layout the engine reads, so reordering entries changes which
            // callback it runs.
            table[0] = (delegate*<CDebugClient*, bool>)&OnGameInit;
            table[1] = (delegate*<CDebugClient*, bool>)&OnGameShutdown;
            table[2] = (delegate*<CDebugClient*, bool>)&OnGameTick;
            table[3] = (delegate*<CDebugClient*, uint, sbyte*, bool>)&OnLog;
            table[4] = (delegate*<CDebugClient*, IWmeDebugScript*, bool>)&OnScriptInit;
            table[5] = (delegate*<CDebugClient*, IWmeDebugScript*, IWmeDebugScript*, sbyte*, bool>)&OnScriptEventThreadInit;
            table[6] = (delegate*<CDebugClient*, IWmeDebugScript*, IWmeDebugScript*, sbyte*, bool>)&OnScriptMethodThreadInit;
            table[7] = (delegate*<CDebugClient*, IWmeDebugScript*, bool>)&OnScriptShutdown;
            table[8] = (delegate*<CDebugClient*, IWmeDebugScript*, int, bool>)&OnScriptChangeLine;
            table[9] = (delegate*<CDebugClient*, IWmeDebugScript*, uint, bool>)&OnScriptChangeScope;
            table[10] = (delegate*<CDebugClient*, IWmeDebugScript*, uint, bool>)&OnScriptShutdownScope;
            table[11] = (delegate*<CDebugClient*, EWmeDebuggerVariableType, IWmeDebugScript*, uint, IWmeDebugProp*, sbyte*, bool>)&OnVariableInit;
            table[12] = (delegate*<CDebugClient*, IWmeDebugProp*, IWmeDebugProp*, bool>)&OnVariableChangeValue;
            table[13] = (delegate*<CDebugClient*, IWmeDebugScript*, int, bool>)&OnScriptHitBreakpoint;
            g_DebugClientVtable = table;
        }
        // AllocHGlobal memory is not zeroed, so Vtable and Client are set here before the pointer
        // is handed out.
        var r = (CDebugClient*)Marshal.AllocHGlobal(sizeof(CDebugClient)).ToPointer();
        r->Vtable = g_DebugClientVtable;
        ClientRootConstruct(&r->Client);
        // The root must be constructed before a DebugClient is assigned into it.
        ClientRootAssign(&r->Client, new DebugClient());
        g_DebugClient = r;
        ((delegate*<IWmeDebugServer*, IWmeDebugClient*, bool>)Server->Vtable[0])(Server, (IWmeDebugClient*)r);
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Shutdown(IWmeDebugServer* Server) {
        if ((g_DebugClient != null)) {
            ((delegate*<IWmeDebugServer*, IWmeDebugClient*, bool>)Server->Vtable[1])(Server, (IWmeDebugClient*)g_DebugClient);
            ClientRootDestruct(&g_DebugClient->Client);
            Marshal.FreeHGlobal(new IntPtr(g_DebugClient));
            // Clearing the pointer makes a repeated Shutdown skip this block.
            g_DebugClient = null;
        }
        return true;
    }
}

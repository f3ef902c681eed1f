using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

// Stands in for the Wintermute Engine, which can't be had here: it loads the debugger plug-in through its
// exports, then reads one event a line and calls the client's IWmeDebugClient table for it. Scripts and values
// are native objects (their table, then their text) whose tables answer DbgGetFilename and DbgGetValString.
internal static unsafe class Engine {
    internal static IWmeDebugClient* Client;
    private static readonly Dictionary<string, IntPtr> scripts = new Dictionary<string, IntPtr>();
    private static readonly Dictionary<string, IntPtr> variables = new Dictionary<string, IntPtr>();
    private static readonly void** scriptTable = Table((delegate*<void**, sbyte*>)&DbgGetFilename);
    private static readonly void** propTable = Table((delegate*<void**, sbyte*>)&DbgGetValString);

    private static void Main(string[] args) {
        Run((args.Length > 0) ? File.OpenText(args[0]) : Console.In);
    }
    internal static void Run(TextReader input) {
        var server = NewServer();
        Module1.Initialize(server);
        for (var line = input.ReadLine(); line != null; line = input.ReadLine()) {
            line = line.Trim();
            if (line.Length != 0 && !line.StartsWith("#") && !Fire(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) {
                Console.WriteLine(line + ": refused");
            }
        }
        Module1.Shutdown(server);
    }
    internal static IWmeDebugServer* NewServer() {
        var server = (IWmeDebugServer*)Marshal.AllocHGlobal(sizeof(IWmeDebugServer)).ToPointer();
        server->Vtable = Table((delegate*<IWmeDebugServer*, IWmeDebugClient*, bool>)&AttachClient, (delegate*<IWmeDebugServer*, IWmeDebugClient*, bool>)&DetachClient);
        return server;
    }
    private static bool AttachClient(IWmeDebugServer* server, IWmeDebugClient* client) {
        Client = client;
        return true;
    }
    private static bool DetachClient(IWmeDebugServer* server, IWmeDebugClient* client) {
        Client = null;
        return true;
    }
    private static sbyte* DbgGetFilename(void** r) {
        return (sbyte*)r[1];
    }
    private static sbyte* DbgGetValString(void** r) {
        return (sbyte*)r[1];
    }

    private static bool Fire(string[] fields) {
        var client = Client;
        var slots = client->Vtable;
        switch (fields[0]) {
            case "init":
            case "shutdown":
            case "tick":
                return ((delegate*<IWmeDebugClient*, bool>)slots[Array.IndexOf(new[] { "init", "shutdown", "tick" }, fields[0])])(client);
            case "log":
                return ((delegate*<IWmeDebugClient*, uint, sbyte*, bool>)slots[3])(client, uint.Parse(fields[1]), Text(Rest(fields, 2)));
            case "script":
                scripts[fields[1]] = NewObject(scriptTable, fields[2]);
                return ((delegate*<IWmeDebugClient*, IWmeDebugScript*, bool>)slots[4])(client, Script(fields[1]));
            case "event":
            case "method":
                scripts[fields[1]] = NewObject(scriptTable, fields[3]);
                return ((delegate*<IWmeDebugClient*, IWmeDebugScript*, IWmeDebugScript*, sbyte*, bool>)slots[(fields[0] == "event") ? 5 : 6])(client, Script(fields[1]), Script(fields[2]), Text(fields[4]));
            case "end":
                return ((delegate*<IWmeDebugClient*, IWmeDebugScript*, bool>)slots[7])(client, Script(fields[1]));
            case "line":
            case "break":
                return ((delegate*<IWmeDebugClient*, IWmeDebugScript*, int, bool>)slots[(fields[0] == "line") ? 8 : 13])(client, Script(fields[1]), int.Parse(fields[2]));
            case "scope":
            case "endscope":
                return ((delegate*<IWmeDebugClient*, IWmeDebugScript*, uint, bool>)slots[(fields[0] == "scope") ? 9 : 10])(client, Script(fields[1]), uint.Parse(fields[2]));
            case "global":
                return InitVariable(EWmeDebuggerVariableType.Global, null, 0, fields[1], Rest(fields, 2));
            case "var":
                return InitVariable(EWmeDebuggerVariableType.Script, fields[1], 0, fields[2], Rest(fields, 3));
            case "local":
                return InitVariable(EWmeDebuggerVariableType.Scope, fields[1], uint.Parse(fields[2]), fields[3], Rest(fields, 4));
            case "set":
                if (!variables.TryGetValue(fields[1], out var variable)) {
                    variables[fields[1]] = variable = NewObject(propTable, "");
                }
                ((void**)variable)[1] = Text(Rest(fields, 2));
                return ((delegate*<IWmeDebugClient*, IWmeDebugProp*, IWmeDebugProp*, bool>)slots[12])(client, (IWmeDebugProp*)variable, (IWmeDebugProp*)NewObject(propTable, Rest(fields, 2)));
        }
        throw new FormatException("unknown event: " + fields[0]);
    }
    // OnVariableInit with a new value object known by the variable's name.
    internal static bool InitVariable(EWmeDebuggerVariableType type, string script, uint scope, string name, string value) {
        var variable = variables[name] = NewObject(propTable, value);
        return ((delegate*<IWmeDebugClient*, EWmeDebuggerVariableType, IWmeDebugScript*, uint, IWmeDebugProp*, sbyte*, bool>)Client->Vtable[11])(Client, type, (script == null) ? null : Script(script), scope, (IWmeDebugProp*)variable, Text(name));
    }
    // The script object known as id; an id that no line made gets one of its own.
    private static IWmeDebugScript* Script(string id) {
        if (!scripts.TryGetValue(id, out var script)) {
            scripts[id] = script = NewObject(scriptTable, id);
        }
        return (IWmeDebugScript*)script;
    }
    private static IntPtr NewObject(void** table, string text) {
        var r = (void**)Marshal.AllocHGlobal(2 * sizeof(void*)).ToPointer();
        r[0] = table;
        r[1] = Text(text);
        return new IntPtr(r);
    }
    private static void** Table(params void*[] slots) {
        var table = (void**)Marshal.AllocHGlobal(slots.Length * sizeof(void*)).ToPointer();
        for (var i = 0; i < slots.Length; i++) {
            table[i] = slots[i];
        }
        return table;
    }
    private static string Rest(string[] fields, int start) {
        return string.Join(" ", fields, start, fields.Length - start);
    }
    private static sbyte* Text(string text) {
        return (sbyte*)Marshal.StringToHGlobalAnsi(text).ToPointer();
    }
}

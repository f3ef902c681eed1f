/*
 * Keeps what the engine's debugger events report about scripts and variables, and prints a console
 * line for the events worth showing. Scripts and their threads share one table by native ID, and a
 * thread is accepted only while its parent is in it. A variable change updates the stored value at
 * once but is printed only at the next tick. A breakpoint prints every script in the table and the
 * variables visible to the hit one. GameShutdown empties all three collections, so later events
 * about earlier scripts return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using wme_console;

namespace FennoRia.WME.Debugger {
    // The debugger's picture of the game: the running scripts by their native ID and the variables,
    // written to the console one line per event. A call about a script or variable it does not know returns false.
    internal class DebugClient {
        /// <summary>
        /// Per-script state: Line and Scope hold the last reported values and start at 0. Variables
        /// holds the script-level values. Scopes holds each scope's locals by scope number, in a
        /// list made when that scope's first local arrives.
        /// </summary>
        private class Script {
            internal WmeScript Source;
            internal string Thread;
            internal int Line;
            internal int Scope;
            internal readonly List<WmeValue> Variables = new List<WmeValue>();
            internal readonly Dictionary<int, List<WmeValue>> Scopes = new Dictionary<int, List<WmeValue>>();
        }
        /// <summary>
        /// Keyed by each engine object's pointer; a thread has an object of its own, so it gets an
        /// entry beside its parent's.
        /// </summary>
        private readonly Dictionary<IntPtr, Script> scripts = new Dictionary<IntPtr, Script>();
        private readonly List<WmeValue> globals = new List<WmeValue>();
        /// <summary>
        /// Values changed since the last tick, each at most once, in the order of their first
        /// change; GameTick prints and empties it.
        /// </summary>
        private readonly List<WmeValue> changed = new List<WmeValue>();

        internal bool GameInit() {
            Console.WriteLine("game started");
            return true;
        }
        internal bool GameShutdown() {
            scripts.Clear();
            globals.Clear();
            changed.Clear();
            Console.WriteLine("game shut down");
            return true;
        }
        internal bool GameTick() {
            foreach (var variable in changed) {
                Console.WriteLine(variable.Name + " = " + variable.Value);
            }
            changed.Clear();
            return true;
        }
        internal bool Log(int code, string text) {
            // Example: code 2 with text "file not found" gives "log: file not found (error 2)";
            // code 0 adds no error part.
            Console.WriteLine((code == 0) ? "log: " + text : "log: " + text + " (error " + code + ")");
            return true;
        }
        internal bool ScriptInit(WmeScript script) {
            // A script already known keeps its entry and prints nothing again; the call still
            // returns true.
            if (!scripts.ContainsKey(script.NativeID)) {
                scripts.Add(script.NativeID, new Script { Source = script });
                Console.WriteLine("script started: " + script.Filename);
            }
            return true;
        }
        internal bool ScriptEventThreadInit(WmeScript script, IntPtr parent, string name) {
            return ThreadInit(script, parent, name, "thread started: ");
        }
        internal bool ScriptMethodThreadInit(WmeScript script, IntPtr parent, string name) {
            return ThreadInit(script, parent, name, "method thread started: ");
        }
        internal bool ScriptShutdown(IntPtr id) {
            return WithScript(id, script => {
                // Removing a script leaves any threads it started in the table; each thread leaves
                // only on its own end event.
                scripts.Remove(id);
                Console.WriteLine("script finished: " + script.Source.Filename);
            });
        }
        internal bool ScriptChangeLine(IntPtr id, int line) {
            return WithScript(id, script => script.Line = line);
        }
        internal bool ScriptChangeScope(IntPtr id, int scope) {
            // Only the number is recorded; a scope's list appears with its first local, so a scope
            // with none shows no locals at a breakpoint.
            return WithScript(id, script => script.Scope = scope);
        }
        internal bool ScriptShutdownScope(IntPtr id, int scope) {
            // True for any known script, even when the scope had no locals; Scope keeps its
            // number, so a breakpoint then shows no locals until new ones arrive for it.
            return WithScript(id, script => script.Scopes.Remove(scope));
        }
        internal bool GlobalVariableInit(WmeValue variable) {
            // No duplicate check: a global reported twice is listed twice, and a change updates
            // only the first.
            globals.Add(variable);
            return true;
        }
        internal bool ScriptVariableInit(WmeValue variable, IntPtr id) {
            return WithScript(id, script => script.Variables.Add(variable));
        }
        internal bool ScopeVariableInit(WmeValue variable, IntPtr id, int scope) {
            return WithScript(id, script => {
                if (!script.Scopes.TryGetValue(scope, out var variables)) {
                    script.Scopes.Add(scope, variables = new List<WmeValue>());
                }
                variables.Add(variable);
            });
        }
        internal bool VariableChangeValue(WmeValue variable, WmeValue value) {
            // Searches globals, then each script's own variables and its scopes' locals, matching
            // by native ID; the first match wins. Only the new value's text is used, not its ID.
            var known = globals.Concat(scripts.Values.SelectMany(s => s.Variables.Concat(s.Scopes.Values.SelectMany(v => v))))
                .FirstOrDefault(v => v.NativeID == variable.NativeID);
            // An unknown variable is refused and leaves changed untouched.
            if (known == null) {
                return false;
            }
            known.Value = value.Value;
            // Reference comparison: a value set to 2 and then 3 before a tick stays in the list
            // once and prints "g = 3".
            if (!changed.Contains(known)) {
                changed.Add(known);
            }
            return true;
        }
        internal bool ScriptHitBreakpoint(IntPtr id, int line) {
            return WithScript(id, script => {
                // The line printed is the one passed in and is not stored, so each script's Line
                // stays what the last line event said (0 for a thread that had none).
                Console.WriteLine("breakpoint: " + script.Source.Filename + " line " + line);
                foreach (var running in scripts.Values) {
                    Console.WriteLine("  " + running.Source.Filename + ((running.Thread == null) ? "" : " " + running.Thread) + " line " + running.Line);
                }
                // Only the hit script's current scope counts; scope is null when that scope has no
                // list, and then no locals print.
                script.Scopes.TryGetValue(script.Scope, out var scope);
                foreach (var variable in globals.Concat(script.Variables).Concat(scope ?? new List<WmeValue>())) {
                    Console.WriteLine("  " + variable.Name + " = " + variable.Value);
                }
            });
        }
        // A thread of a known parent script starts: it runs as a script of its own, under the thread's name.
        private bool ThreadInit(WmeScript script, IntPtr parent, string name, string message) {
            return WithScript(parent, _ => {
                scripts[script.NativeID] = new Script { Source = script, Thread = name };
                Console.WriteLine(message + script.Filename + " " + name);
            });
        }
        // Does what a call asks of a known script; false for a script that is not known.
        private bool WithScript(IntPtr id, Action<Script> action) {
            if (!scripts.TryGetValue(id, out var script)) {
                return false;
            }
            action(script);
            return true;
        }
    }
}

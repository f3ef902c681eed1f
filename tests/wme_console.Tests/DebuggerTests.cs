/*
 * Most tests feed event lines to Engine.Run and compare the whole console output, so each printed
 * line and each refusal is checked in order. Two tests call Module1 and the engine directly, to
 * check attach and detach and the variable-type check.
 */
using System;
using System.IO;
using Xunit;

// The debugger through the engine stand-in: Initialize, the client's table and the events of a game.
public unsafe class DebuggerTests {
    /// <summary>
    /// Output is redirected for the run and restored in finally even if the run throws; \r\n
    /// becomes \n so the expected strings hold whatever the platform newline.
    /// </summary>
    private static string Run(string events) {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try {
            Engine.Run(new StringReader(events));
        }
        finally {
            Console.SetOut(console);
        }
        return output.ToString().Replace("\r\n", "\n");
    }

    [Fact]
    public void AttachAndDetach() {
        var server = Engine.NewServer();
        Assert.True(Module1.Initialize(server));
        Assert.True(Engine.Client != null);
        // The client the engine holds is Module1.g_DebugClient itself; after Shutdown both are
        // null, and a second Shutdown still returns true.
        Assert.True(Engine.Client == (IWmeDebugClient*)Module1.g_DebugClient);
        Assert.True(Module1.Shutdown(server));
        Assert.True(Engine.Client == null);
        Assert.True(Module1.g_DebugClient == null);
        Assert.True(Module1.Shutdown(server));
    }

    [Fact]
    public void GameLifecycle() {
        // The tick prints nothing because no value changed, and shutdown forgets script 1, so the
        // later line event for it is refused.
        Assert.Equal("game started\nscript started: a.script\ngame shut down\nline 1 5: refused\n",
            Run("init\nscript 1 a.script\ntick\nshutdown\nline 1 5"));
    }

    [Fact]
    public void Log() {
        Assert.Equal("log: all well\nlog: file not found (error 2)\n", Run("log 0 all well\nlog 2 file not found"));
    }

    [Fact]
    public void ScriptsAndThreads() {
        // Ending thread 2 prints a.script, the file the thread was started with; threads of the
        // unknown parent 9 are refused and never added, so end 9 is refused too.
        Assert.Equal("script started: a.script\nthread started: a.script Click\nmethod thread started: a.script Take\n"
            + "script finished: a.script\nscript finished: a.script\nevent 4 9 b.script Look: refused\nmethod 5 9 b.script Open: refused\nend 9: refused\n",
            Run("script 1 a.script\nevent 2 1 a.script Click\nmethod 3 1 a.script Take\nend 2\nend 1\n"
                + "event 4 9 b.script Look\nmethod 5 9 b.script Open\nend 9"));
    }

    [Fact]
    public void BreakpointShowsScriptsAndVisibleVariables() {
        Assert.Equal("script started: a.script\nthread started: a.script Click\n"
            + "breakpoint: a.script line 7\n  a.script line 7\n  a.script Click line 0\n  g = 1\n  v = two words\n  l = 3\n"
            + "breakpoint: a.script line 7\n  a.script line 7\n  a.script Click line 0\n  g = 1\n  v = two words\n"
            + "break 8 1: refused\nvar 8 w 1: refused\nlocal 8 1 w 1: refused\n",
            Run("script 1 a.script\nevent 2 1 a.script Click\nline 1 7\nglobal g 1\nvar 1 v two words\nvar 2 t 0\n"
                + "scope 1 4\nlocal 1 4 l 3\nlocal 1 5 m 4\nbreak 1 7\nendscope 1 4\nbreak 1 7\n"
                + "break 8 1\nvar 8 w 1\nlocal 8 1 w 1"));
    }

    [Fact]
    public void VariableOfNoKnownTypeIsRefused() {
        var server = Engine.NewServer();
        Module1.Initialize(server);
        try {
            Assert.True(Engine.InitVariable(EWmeDebuggerVariableType.Global, null, 0, "g", "1"));
            // A type number outside the three kinds makes variable init return false.
            Assert.False(Engine.InitVariable((EWmeDebuggerVariableType)3, null, 0, "g", "1"));
        }
        finally {
            Module1.Shutdown(server);
        }
    }

    [Fact]
    public void ValueChangesShowOnTheNextTickOnce() {
        // The first tick prints nothing, g set twice prints once with 3, and the last tick prints
        // nothing. An unknown name gets a new value object the client never saw, so that set is
        // refused.
        Assert.Equal("script started: a.script\ng = 3\nv = b\nset nothing 1: refused\n",
            Run("script 1 a.script\nglobal g 1\nvar 1 v a\ntick\nset g 2\nset g 3\nset v b\ntick\ntick\nset nothing 1"));
    }
}

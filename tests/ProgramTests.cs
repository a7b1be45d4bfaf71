/*
 * Tests check the program in two ways: one runs its assembly as a separate mono process and
 * compares the first eight console lines, and the others start its Main on a background thread
 * inside the test process and read its static fields by reflection. The in-process program is
 * started once, lazily, by the first test that needs the window, so those tests share its running
 * state. Frames records the ball's position and speed each time the window is invalidated, and Key
 * raises key events on the window's UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

public class ProgramTests {
    /// <summary>
    /// Matches non-public static members, such as Program.Main and the program's fields.
    /// </summary>
    private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static;
    private static readonly Assembly program = typeof(Primitive).Assembly;
    /// <summary>
    /// Lazy runs Start at most once, so later tests reuse the same running program.
    /// </summary>
    private static readonly Lazy<Form> window = new Lazy<Form>(Start);

    [Fact]
    public void StartPrintsTheDebugConsole() {
        var start = new ProcessStartInfo("mono", "\"" + program.Location + "\"") {
            UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8
        };
        // Makes the child process write UTF-8, matching StandardOutputEncoding and the non-ASCII
        // lines expected below.
        start.EnvironmentVariables["LANG"] = "C.UTF-8";
        using (var process = Process.Start(start)) {
            try {
                // Reads on a task so that Wait can give up if the process prints fewer than eight
                // lines.
                var read = Task.Run(() => Enumerable.Range(0, 8).Select(i => process.StandardOutput.ReadLine()).ToArray());
                Assert.True(read.Wait(30000), "no output");
                Assert.Equal(new[] { "DEBUG CONSOLE", "", "딜레이 / 갱신 대기 시간", "30/1", "DEBUG CONSOLE", "", "딜레이 / 갱신 대기 시간", "30/2" }, read.Result);
            } finally {
                // The process is killed whether or not the assertions pass, so it does not outlive
                // the test.
                process.Kill();
            }
        }
    }

    [Fact]
    public void GravityPullsTheBallDownFrameByFrame() {
        var frames = Frames(4);
        for (int i = 1; i < frames.Length; i++) {
            // Each frame adds the previous speed to y and 0.25 to the speed: for example, y 100
            // with speed 1 becomes y 101 with speed 1.25.
            Assert.Equal(frames[i - 1].Y + frames[i - 1].Speed, frames[i].Y);
            Assert.Equal(frames[i - 1].Speed + 0.25, frames[i].Speed);
        }
    }

    [Fact]
    public void ZHeldLiftsTheBallAndOtherKeysChangeNothing() {
        Key(Keys.Z, true);
        // The first frame is dropped because it may come from a loop pass that started before Z
        // was down.
        var held = Frames(4).Skip(1).ToArray();
        Key(Keys.Z, false);
        Assert.All(held, frame => Assert.Equal(-4.75, frame.Speed));
        // Two frames apart, y must be 10 lower, so the ball moves up while Z is held.
        Assert.Equal(held[0].Y - 10, held[2].Y);
        var released = Frames(3);
        // Once Z is released, gravity again adds 0.25 per frame.
        Assert.Equal(released[1].Speed + 0.25, released[2].Speed);
        Key(Keys.A, true);
        Key(Keys.X, true);
        Key(Keys.C, true);
        // A sets none of the three flags, while X and C each set their own; string.Concat joins
        // each Primitive's text.
        Assert.Equal("falsetruetrue", string.Concat(Field("zk"), Field("xk"), Field("ck")));
        Key(Keys.X, false);
        Key(Keys.C, false);
        Assert.Equal("falsefalsefalse", string.Concat(Field("zk"), Field("xk"), Field("ck")));
    }

    // Starts the program as its Main does, once per test process, with its console output dropped.
    private static Form Start() {
        Console.SetOut(TextWriter.Null);
        new Thread(() => program.GetType("Program").GetMethod("Main", Hidden).Invoke(null, null)) { IsBackground = true }.Start();
        var watch = Stopwatch.StartNew();
        // An empty yspeed means the player array is not filled yet, so the main loop has not
        // started.
        while (Primitive.GetArrayValue(Player(), "yspeed").ToString() == "") {
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "the loop did not start");
            Thread.Yield();
        }
        // Returns the stub's form so that later calls can invoke on its UI thread.
        return (Form)typeof(GraphicsWindow).GetField("form", Hidden).GetValue(null);
    }

    // The ball's y and yspeed after each of the next frames, read while Shapes.Move repaints the window.
    private static (double Y, double Speed)[] Frames(int count) {
        // Lets the handler, which runs on the UI thread, pass frames to the waiting test thread.
        var frames = new BlockingCollection<(double, double)>();
        InvalidateEventHandler record = (sender, e) => {
            var value = Player();
            frames.Add((Number(value, "y"), Number(value, "yspeed")));
        };
        // Subscribes on the UI thread, where the form raises Invalidated.
        window.Value.Invoke((MethodInvoker)(() => window.Value.Invalidated += record));
        try {
            return Enumerable.Range(0, count).Select(i => {
                // Each frame gets its own 30-second wait.
                Assert.True(frames.TryTake(out var frame, 30000), "no frame");
                return frame;
            }).ToArray();
        } finally {
            // Unsubscribes so that later calls to Frames do not also feed this collection.
            window.Value.Invoke((MethodInvoker)(() => window.Value.Invalidated -= record));
        }
    }

    private static double Number(Primitive array, string index) {
        // Throws if the entry is missing or not a number, because GetArrayValue then gives an
        // empty string.
        return double.Parse(Primitive.GetArrayValue(array, index).ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Primitive Player() {
        return (Primitive)Field("player");
    }

    private static object Field(string name) {
        return program.GetType("_SmallBasicProgram").GetField(name, Hidden).GetValue(null);
    }

    // Raises the window's own key event on its UI thread.
    private static void Key(Keys key, bool down) {
        // Calls the protected Control handler through reflection, so the form's KeyDown or KeyUp
        // subscribers run as if the key had been pressed.
        var raise = typeof(Control).GetMethod(down ? "OnKeyDown" : "OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
        window.Value.Invoke((MethodInvoker)(() => raise.Invoke(window.Value, new object[] { new KeyEventArgs(key) })));
    }
}

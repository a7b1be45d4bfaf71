/// <summary>
/// Runs a small falling-ball demo in the Small Basic graphics window. _Main sets up the static
/// state, hooks kdown and kup to key events, and creates a blue 50 by 50 ellipse. It then spins a
/// loop that applies one physics step to the ball every fps passes. The key handlers only write the
/// zk, xk and ck flags, and the loop reads zk to push the ball upward, so they communicate through
/// these static fields. Every pass also redraws a debug readout of the pass counter in the text
/// window.
/// </summary>
internal sealed class _SmallBasicProgram {
    /// <summary>
    /// Counts loop passes since the last physics step. It climbs from 1 to fps and is then reset to
    /// 0.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive fpstick;
    /// <summary>
    /// Number of loop passes per physics step, not a measured frame rate. It is set to 30 and no
    /// shown code changes it.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive fps;
    private static Microsoft.SmallBasic.Library.Primitive @false;
    private static Microsoft.SmallBasic.Library.Primitive @true;
    private static Microsoft.SmallBasic.Library.Primitive zk;
    private static Microsoft.SmallBasic.Library.Primitive xk;
    private static Microsoft.SmallBasic.Library.Primitive ck;
    private static Microsoft.SmallBasic.Library.Primitive ddy;
    private static Microsoft.SmallBasic.Library.Primitive deley;
    /// <summary>
    /// Counts physics steps. At 60 it rolls back to 0 and seconds grows by one, so seconds counts
    /// blocks of 60 steps, not clock time.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive frames;
    private static Microsoft.SmallBasic.Library.Primitive seconds;
    /// <summary>
    /// Small Basic array keyed by "name" (the shape id returned by AddEllipse), "x", "y" and
    /// "yspeed".
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive player;
    internal static void _Main() {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        Microsoft.SmallBasic.Library.GraphicsWindow.KeyDown += new Microsoft.SmallBasic.Library.SmallBasicCallback(kdown);
        Microsoft.SmallBasic.Library.GraphicsWindow.KeyUp += new Microsoft.SmallBasic.Library.SmallBasicCallback(kup);
        @false = ((Microsoft.SmallBasic.Library.Primitive)("false"));
        @true = ((Microsoft.SmallBasic.Library.Primitive)("true"));
        zk = @false;
        xk = @false;
        ck = @false;
        fps = ((Microsoft.SmallBasic.Library.Primitive)(30d));
        fpstick = ((Microsoft.SmallBasic.Library.Primitive)(0d));
        ddy = ((Microsoft.SmallBasic.Library.Primitive)(2d));
        deley = ((Microsoft.SmallBasic.Library.Primitive)(0d));
        @true = ((Microsoft.SmallBasic.Library.Primitive)("true"));
        @false = ((Microsoft.SmallBasic.Library.Primitive)("false"));
        Microsoft.SmallBasic.Library.GraphicsWindow.Width = ((Microsoft.SmallBasic.Library.Primitive)(854d));
        Microsoft.SmallBasic.Library.GraphicsWindow.Height = ((Microsoft.SmallBasic.Library.Primitive)(480d));
        Microsoft.SmallBasic.Library.GraphicsWindow.FontName = ((Microsoft.SmallBasic.Library.Primitive)("맑은 고딕"));
        Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = ((Microsoft.SmallBasic.Library.Primitive)(16d));
        Microsoft.SmallBasic.Library.GraphicsWindow.FontBold = @false;
        frames = ((Microsoft.SmallBasic.Library.Primitive)(0d));
        seconds = ((Microsoft.SmallBasic.Library.Primitive)(0d));
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = ((Microsoft.SmallBasic.Library.Primitive)("#0099FF"));
        // SetArrayValue returns the updated array, so every call assigns the result back into
        // player. The first call starts from the still unassigned field.
        player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Shapes.AddEllipse(((Microsoft.SmallBasic.Library.Primitive)(50d)), ((Microsoft.SmallBasic.Library.Primitive)(50d))), player, ((Microsoft.SmallBasic.Library.Primitive)("name")));
        player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)(100d)), player, ((Microsoft.SmallBasic.Library.Primitive)("x")));
        player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)(0d)), player, ((Microsoft.SmallBasic.Library.Primitive)("y")));
        player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)(0d)), player, ((Microsoft.SmallBasic.Library.Primitive)("yspeed")));
        // Nothing here sleeps, so the pace of steps depends on how quickly each pass, including
        // the text-window clear and writes, completes.
        while (true) {
            // fpstick is set back to 0 as soon as it reaches fps, so it is below fps at each check
            // and the loop keeps running.
            if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((fpstick < fps))) == false) {
                break;
            }
            fpstick += ((Microsoft.SmallBasic.Library.Primitive)(1d));
            Microsoft.SmallBasic.Library.TextWindow.Clear();
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)("DEBUG CONSOLE")));
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)("")));
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)("딜레이 / 갱신 대기 시간")));
            // Shows progress toward the next step, for example "30/7" on the seventh pass.
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(fps + ((Microsoft.SmallBasic.Library.Primitive)("/")) + fpstick);
            // With fps at 30 this is true on every 30th pass. Passes 1 to 29 only redraw the debug
            // text.
            if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((fpstick >= fps)))==true) {
                fpstick = ((Microsoft.SmallBasic.Library.Primitive)(0d));
                deley += ((Microsoft.SmallBasic.Library.Primitive)(1d));
                frames += ((Microsoft.SmallBasic.Library.Primitive)(1d));
                if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((frames >= ((Microsoft.SmallBasic.Library.Primitive)(60d)))))==true) {
                    seconds += ((Microsoft.SmallBasic.Library.Primitive)(1d));
                    frames = ((Microsoft.SmallBasic.Library.Primitive)(0d));
                }
                // While Z is held this runs on every step, so yspeed is -5 each time and the ball
                // rises a steady 5 pixels per step instead of slowing.
                if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((zk == @true)))==true) {
                    player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((-((Microsoft.SmallBasic.Library.Primitive)(5d))), player, ((Microsoft.SmallBasic.Library.Primitive)("yspeed")));
                }
                // The position uses the speed from before gravity is added below. Starting from y
                // 0 and yspeed 0, step 1 leaves y at 0 and yspeed at 0.25, step 2 gives y 0.25 and
                // yspeed 0.5, and step 3 gives y 0.75. After a jump, y drops by 5 and yspeed
                // becomes -4.75.
                player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("y"))) + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("yspeed")))), player, ((Microsoft.SmallBasic.Library.Primitive)("y")));
                // Gravity adds 0.25 to yspeed on every step, with no cap applied here.
                player = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("yspeed"))) + ((Microsoft.SmallBasic.Library.Primitive)(0.25))), player, ((Microsoft.SmallBasic.Library.Primitive)("yspeed")));
                // x stays at 100 throughout, so only the vertical position changes.
                Microsoft.SmallBasic.Library.Shapes.Move(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("name"))), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("x"))), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(player, ((Microsoft.SmallBasic.Library.Primitive)("y"))));
            }
        }
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    }
    /// <summary>
    /// The window calls this on a key press. LastKey names the key that fired. Only an exact match
    /// with "Z", "X" or "C" sets a flag, and other keys are ignored.
    /// </summary>
    internal static void kdown() {
        if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("Z")))))==true) {
            zk = @true;
        }
        else if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("X")))))==true) {
            xk = @true;
        }
        else if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("C")))))==true) {
            ck = @true;
        }
    }
    /// <summary>
    /// Mirror of kdown for key release. It clears the same flag, so zk stays true from the press of
    /// Z until its release.
    /// </summary>
    internal static void kup() {
        if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("Z")))))==true) {
            zk = @false;
        }
        else if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("X")))))==true) {
            xk = @false;
        }
        else if ((Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == ((Microsoft.SmallBasic.Library.Primitive)("C")))))==true) {
            ck = @false;
        }
    }
}

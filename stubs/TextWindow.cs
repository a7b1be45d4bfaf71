// Stand-in for Small Basic's TextWindow and the program's begin and end (SmallBasicLibrary.dll, which no
// registry serves): the text window is the console the program was started from.
using System;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public static class TextWindow {
        private static bool used;

        public static void Clear() {
            used = true;
            Console.Clear();
        }
        public static void WriteLine(Primitive data) {
            used = true;
            Console.WriteLine(data.ToString());
        }
        public static void PauseIfVisible() {
            if (used) {
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal {
    public static class SmallBasicApplication {
        private static Thread ui;

        public static void BeginProgram() {
            var ready = new ManualResetEvent(false);
            ui = new Thread(() => {
                GraphicsWindow.Create();
                ready.Set();
                Application.Run();
            });
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
        }
        public static void EndProgram() {
            if (GraphicsWindow.shown) {
                ui.Join();
            }
        }
    }
}

// Stand-in for Small Basic's GraphicsWindow and Shapes (SmallBasicLibrary.dll, which no registry serves):
// a Windows Forms window on its own UI thread, with only what the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public delegate void SmallBasicCallback();

    public static class GraphicsWindow {
        internal static Form form;
        internal static bool shown;
        internal static Color brush = Color.SlateBlue;
        public static event SmallBasicCallback KeyDown;
        public static event SmallBasicCallback KeyUp;
        public static Primitive LastKey { get; private set; }

        /// <summary>
        /// Width and Height can only be set in this stub, whereas Small Basic's GraphicsWindow also
        /// lets them be read.
        /// </summary>
        public static Primitive Width {
            set { Run(() => form.ClientSize = new Size((int)value.Number, form.ClientSize.Height)); }
        }
        public static Primitive Height {
            set { Run(() => form.ClientSize = new Size(form.ClientSize.Width, (int)value.Number)); }
        }
        public static Primitive FontName {
            set { Run(() => form.Font = new Font(value.ToString(), form.Font.Size, form.Font.Style)); }
        }
        public static Primitive FontSize {
            set { Run(() => form.Font = new Font(form.Font.FontFamily, (float)value.Number, form.Font.Style)); }
        }
        public static Primitive FontBold {
            set { Run(() => form.Font = new Font(form.Font, Primitive.ConvertToBoolean(value) ? FontStyle.Bold : FontStyle.Regular)); }
        }
        public static Primitive BrushColor {
            set { brush = ColorTranslator.FromHtml(value.ToString()); }
        }

        // Called on the UI thread by SmallBasicApplication.BeginProgram.
        internal static void Create() {
            form = new Form { BackColor = Color.White };
            // Ellipses are only filled with the brush color in this stub, whereas Small Basic also
            // outlines each shape with the pen color.
            form.Paint += (sender, e) => {
                foreach (var shape in Shapes.all.Values) {
                    using (var fill = new SolidBrush(shape.Color)) {
                        e.Graphics.FillEllipse(fill, shape.Bounds);
                    }
                }
            };
            form.KeyDown += (sender, e) => Raise(e, KeyDown);
            form.KeyUp += (sender, e) => Raise(e, KeyUp);
            form.FormClosed += (sender, e) => Environment.Exit(0);
            IntPtr handle = form.Handle;
        }
        private static void Raise(KeyEventArgs e, SmallBasicCallback handler) {
            LastKey = e.KeyCode.ToString();
            handler?.Invoke();
        }
        internal static void Run(Action action) {
            form.Invoke((MethodInvoker)(() => {
                action();
                shown = true;
                form.Show();
            }));
        }
    }

    public static class Shapes {
        internal sealed class Ellipse {
            internal RectangleF Bounds;
            internal Color Color;
        }
        internal static readonly Dictionary<string, Ellipse> all = new Dictionary<string, Ellipse>();
        private static int count;

        public static Primitive AddEllipse(Primitive width, Primitive height) {
            string name = "Ellipse" + ++count;
            var shape = new Ellipse { Bounds = new RectangleF(0, 0, (float)width.Number, (float)height.Number), Color = GraphicsWindow.brush };
            GraphicsWindow.Run(() => {
                all[name] = shape;
                GraphicsWindow.form.Invalidate();
            });
            return name;
        }
        public static void Move(Primitive shapeName, Primitive x, Primitive y) {
            GraphicsWindow.Run(() => {
                Ellipse shape;
                if (all.TryGetValue(shapeName.ToString(), out shape)) {
                    shape.Bounds.Location = new PointF((float)x.Number, (float)y.Number);
                    GraphicsWindow.form.Invalidate();
                }
            });
        }
    }
}

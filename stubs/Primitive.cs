// Stand-in for Small Basic's Primitive (SmallBasicLibrary.dll, which no registry serves):
// a text, a number or an array, with only what the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library {
    public struct Primitive {
        private string text;
        private Dictionary<string, Primitive> array;

        public static implicit operator Primitive(string value) {
            return new Primitive { text = value };
        }
        public static implicit operator Primitive(double value) {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        private bool IsNumber(out double number) {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
        internal double Number {
            get { IsNumber(out double number); return number; }
        }
        public static Primitive operator +(Primitive a, Primitive b) {
            if (a.IsNumber(out double x) && b.IsNumber(out double y)) {
                return x + y;
            }
            return a.ToString() + b.ToString();
        }
        public static Primitive operator -(Primitive a) {
            return -a.Number;
        }
        public static Primitive operator <(Primitive a, Primitive b) {
            return Bool(a.Number < b.Number);
        }
        public static Primitive operator >(Primitive a, Primitive b) {
            return Bool(a.Number > b.Number);
        }
        public static Primitive operator <=(Primitive a, Primitive b) {
            return Bool(a.Number <= b.Number);
        }
        public static Primitive operator >=(Primitive a, Primitive b) {
            return Bool(a.Number >= b.Number);
        }
        public static Primitive operator ==(Primitive a, Primitive b) {
            if (a.IsNumber(out double x) && b.IsNumber(out double y)) {
                return Bool(x == y);
            }
            return Bool(a.ToString() == b.ToString());
        }
        public static Primitive operator !=(Primitive a, Primitive b) {
            return Bool(!ConvertToBoolean(a == b));
        }
        public static bool ConvertToBoolean(Primitive value) {
            return string.Equals(value.text, "true", StringComparison.OrdinalIgnoreCase);
        }
        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index) {
            var copy = array.array == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.array);
            copy[index.ToString()] = value;
            return new Primitive { array = copy };
        }
        public static Primitive GetArrayValue(Primitive array, Primitive index) {
            Primitive value;
            return array.array != null && array.array.TryGetValue(index.ToString(), out value) ? value : "";
        }
        /// <summary>
        /// An array prints as an empty string in this stub, whereas Small Basic turns an array into
        /// text listing its entries.
        /// </summary>
        public override string ToString() {
            return text ?? "";
        }
        private static Primitive Bool(bool value) {
            return value ? "True" : "False";
        }
    }
}

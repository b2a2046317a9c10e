// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: HTuple (control tuples) and HTupleElements.
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace HalconDotNet
{
#pragma warning disable CS0660, CS0661
    /// <summary>Tuple of control values; each element is a long (integer), double (real), string or object (handle).</summary>
    public class HTuple : IDisposable
    {
        internal readonly List<object> V = new List<object>();

        public HTuple() { }
        public HTuple(int v) { V.Add((long)v); }
        public HTuple(long v) { V.Add(v); }
        public HTuple(double v) { V.Add(v); }
        public HTuple(string v) { V.Add(v); }
        public HTuple(IntPtr v) { V.Add(v.ToInt64()); }
        public HTuple(params int[] v) { foreach (var x in v) V.Add((long)x); }
        public HTuple(params long[] v) { foreach (var x in v) V.Add(x); }
        public HTuple(params double[] v) { foreach (var x in v) V.Add(x); }
        public HTuple(params string[] v) { V.AddRange(v); }
        public HTuple(HTuple t) { if (t != null) V.AddRange(t.V); }
        internal HTuple(IEnumerable<object> v) { V.AddRange(v); }
        internal static HTuple FromHandle(object handle) { var t = new HTuple(); t.V.Add(handle); return t; }

        public int Length => V.Count;
        public double D => ToD(Get(0));
        public int I => ToI(Get(0));
        public long L => ToL(Get(0));
        public string S => ToS(Get(0));
        public object O => Get(0);
        public double[] DArr => V.Select(ToD).ToArray();
        public int[] IArr => V.Select(ToI).ToArray();
        public double[] ToDArr() => DArr;
        public int[] ToIArr() => IArr;
        public string[] ToSArr() => V.Select(ToS).ToArray();

        public HTupleElements this[int index]
        {
            get => new HTupleElements(this, index);
            set
            {
                if (index < 0) throw new IndexOutOfRangeException("HTuple index " + index);
                while (V.Count <= index) V.Add(0L);
                V[index] = value.Value;
            }
        }

        internal object Get(int i)
        {
            if (i < 0 || i >= V.Count) throw new IndexOutOfRangeException("HTuple index " + i + " of length " + V.Count);
            return V[i];
        }

        internal static bool IsNum(object o) => o is long || o is double;
        internal static double ToD(object o) => o is long l ? l : o is double d ? d : o is string s ? double.Parse(s, CultureInfo.InvariantCulture) : throw new InvalidCastException("HTuple element is not a number");
        internal static long ToL(object o) => o is long l ? l : o is double d ? (long)Math.Round(d) : o is string s ? long.Parse(s, CultureInfo.InvariantCulture) : throw new InvalidCastException("HTuple element is not a number");
        internal static int ToI(object o) => checked((int)ToL(o));
        internal static string ToS(object o) => o is string s ? s : o is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(o, CultureInfo.InvariantCulture);

        /// <summary>
        /// Dispose is empty in this stub, so nothing is released, unlike HALCON's HTuple, whose
        /// Dispose releases the handles the tuple holds.
        /// </summary>
        public void Dispose() { }
        public override string ToString() => V.Count == 1 ? ToS(V[0]) : "[" + string.Join(",", V.Select(o => o is string s ? "'" + s + "'" : ToS(o))) + "]";

        // --- conversions (§3.1)
        public static implicit operator HTuple(int v) => new HTuple(v);
        public static implicit operator HTuple(long v) => new HTuple(v);
        public static implicit operator HTuple(double v) => new HTuple(v);
        public static implicit operator HTuple(string v) => new HTuple(v);
        public static implicit operator HTuple(IntPtr v) => new HTuple(v);
        public static implicit operator HTuple(int[] v) => new HTuple(v);
        public static implicit operator HTuple(double[] v) => new HTuple(v);
        public static implicit operator HTuple(string[] v) => new HTuple(v);
        public static implicit operator double(HTuple t) => t.D;
        public static implicit operator int(HTuple t) => t.I;
        public static implicit operator long(HTuple t) => t.L;
        public static implicit operator string(HTuple t) => t.S;
        public static implicit operator IntPtr(HTuple t) => new IntPtr(t.L);

        // --- operators (§3.2): element-wise, a 1-element operand is broadcast; '+' concatenates when a string is involved
        static HTuple Bin(HTuple a, HTuple b, Func<object, object, object> f)
        {
            int n = a.Length == 1 ? b.Length : b.Length == 1 ? a.Length : Math.Min(a.Length, b.Length);
            var r = new HTuple();
            for (int i = 0; i < n; i++) r.V.Add(f(a.V[a.Length == 1 ? 0 : i], b.V[b.Length == 1 ? 0 : i]));
            return r;
        }
        static object Num(object x, object y, Func<long, long, long> li, Func<double, double, double> di) =>
            x is long a && y is long b ? (object)li(a, b) : di(ToD(x), ToD(y));
        public static HTuple operator +(HTuple a, HTuple b) => Bin(a, b, (x, y) => x is string || y is string ? ToS(x) + ToS(y) : Num(x, y, (p, q) => p + q, (p, q) => p + q));
        public static HTuple operator -(HTuple a, HTuple b) => Bin(a, b, (x, y) => Num(x, y, (p, q) => p - q, (p, q) => p - q));
        public static HTuple operator *(HTuple a, HTuple b) => Bin(a, b, (x, y) => Num(x, y, (p, q) => p * q, (p, q) => p * q));
        public static HTuple operator /(HTuple a, HTuple b) => Bin(a, b, (x, y) => Num(x, y, (p, q) => p / q, (p, q) => p / q));
        public static HTuple operator -(HTuple a) => Bin(a, new HTuple(0L), (x, y) => x is long l ? (object)(-l) : -ToD(x));
        internal static int Cmp(HTuple a, HTuple b)
        {
            for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
            {
                object x = a.V[i], y = b.V[i];
                int c = IsNum(x) && IsNum(y) ? ToD(x).CompareTo(ToD(y)) : string.CompareOrdinal(ToS(x), ToS(y));
                if (c != 0) return c;
            }
            return a.Length.CompareTo(b.Length);
        }
        public static bool operator <(HTuple a, HTuple b) => Cmp(a, b) < 0;
        public static bool operator >(HTuple a, HTuple b) => Cmp(a, b) > 0;
        public static bool operator <=(HTuple a, HTuple b) => Cmp(a, b) <= 0;
        public static bool operator >=(HTuple a, HTuple b) => Cmp(a, b) >= 0;
        // == / != only against scalars, so that 'tuple == null' stays a reference comparison
        public static bool operator ==(HTuple a, int b) => !(a is null) && Cmp(a, b) == 0;
        public static bool operator !=(HTuple a, int b) => !(a == b);
        public static bool operator ==(HTuple a, double b) => !(a is null) && Cmp(a, b) == 0;
        public static bool operator !=(HTuple a, double b) => !(a == b);

        // --- tuple operators
        HTuple Map(Func<double, double> f) => new HTuple(V.Select(o => (object)f(ToD(o))));
        public HTuple TupleAdd(HTuple s) => this + s;
        public HTuple TupleSub(HTuple s) => this - s;
        public HTuple TupleMult(HTuple s) => this * s;
        public HTuple TupleDiv(HTuple s) => this / s;
        public HTuple TupleConcat(HTuple t) { var r = new HTuple(this); r.V.AddRange(t.V); return r; }
        public void Append(HTuple t) => V.AddRange(t.V);
        public int TupleLength() => V.Count;
        public HTuple TupleRad() => Map(d => d * Math.PI / 180.0);
        public HTuple TupleDeg() => Map(d => d * 180.0 / Math.PI);
        public HTuple TupleSin() => Map(Math.Sin);
        public HTuple TupleCos() => Map(Math.Cos);
        public HTuple TupleAbs() => new HTuple(V.Select(o => o is long l ? (object)Math.Abs(l) : Math.Abs(ToD(o))));
        public HTuple TupleSqrt() => Map(Math.Sqrt);
        public HTuple TupleInverse() { var r = new HTuple(this); r.V.Reverse(); return r; }
        static HTuple Pick(IEnumerable<object> o) => new HTuple(o);
        public HTuple TupleMax() => V.Count == 0 ? new HTuple() : Pick(new[] { V.OrderBy(ToD).Last() });
        public HTuple TupleMin() => V.Count == 0 ? new HTuple() : Pick(new[] { V.OrderBy(ToD).First() });
        public HTuple TupleSum() => V.Count == 0 ? new HTuple(0) : V.All(o => o is long) ? new HTuple(V.Sum(o => (long)o)) : new HTuple(V.Sum(ToD));
        public HTuple TupleMean() => V.Count == 0 ? new HTuple() : new HTuple(V.Average(ToD));
        public HTuple TupleMedian()
        {
            if (V.Count == 0) return new HTuple();
            var s = V.OrderBy(ToD).ToList();
            return Pick(new[] { s[s.Count / 2] });
        }
        public HTuple TupleSortIndex()
        {
            var idx = Enumerable.Range(0, V.Count).ToList();
            idx.Sort((i, j) => { int c = IsNum(V[i]) && IsNum(V[j]) ? ToD(V[i]).CompareTo(ToD(V[j])) : string.CompareOrdinal(ToS(V[i]), ToS(V[j])); return c != 0 ? c : i.CompareTo(j); });
            return new HTuple(idx.Select(i => (object)(long)i));
        }
        public HTuple TupleSort()
        {
            var s = TupleSortIndex();
            return new HTuple(s.V.Select(i => V[(int)(long)i]));
        }
        public HTuple TupleSelect(HTuple index) => new HTuple(index.V.Select(i => Get(ToI(i))));
        /// <summary>
        /// Only the "invert_match" and "ignore_case" options are read in this stub and any other
        /// option string is ignored, whereas HALCON also accepts further options such as
        /// "multiline"; the pattern is run by .NET Regex rather than HALCON's own engine, and
        /// elements that are not strings are dropped without an error.
        /// </summary>
        public HTuple TupleRegexpSelect(HTuple expression)
        {
            string pattern = expression.Length > 0 ? expression.S : "";
            bool invert = false; var opts = RegexOptions.None;
            for (int i = 1; i < expression.Length; i++)
            {
                string o = expression.V[i] as string;
                if (o == "invert_match") invert = true; else if (o == "ignore_case") opts |= RegexOptions.IgnoreCase;
            }
            var re = new Regex(pattern, opts);
            return new HTuple(V.Where(o => o is string s && re.IsMatch(s) != invert));
        }
        public static HTuple TupleGenConst(HTuple length, HTuple value) => new HTuple(Enumerable.Repeat(value.O, length.I));

        // .tup files: own text format, one element per line prefixed by its kind (l, d, s)
        public void WriteTuple(string fileName)
        {
            // WriteTuple writes a plain line-per-element text file here, so a .tup file written by
            // HALCON's own write_tuple is not expected to read back through ReadTuple, and this
            // file is not expected to load in HALCON either.
            File.WriteAllLines(fileName, V.Select(o => o is long l ? "l " + l.ToString(CultureInfo.InvariantCulture)
                : o is double d ? "d " + d.ToString("R", CultureInfo.InvariantCulture)
                : o is string s ? "s " + s.Replace("\\", "\\\\").Replace("\n", "\\n")
                : throw new InvalidOperationException("WriteTuple: handles cannot be written")));
        }
        public static HTuple ReadTuple(string fileName)
        {
            var r = new HTuple();
            foreach (var line in File.ReadAllLines(fileName))
            {
                if (line.Length < 2) continue;
                string t = line.Substring(2);
                r.V.Add(line[0] == 'l' ? long.Parse(t, CultureInfo.InvariantCulture)
                    : line[0] == 'd' ? double.Parse(t, CultureInfo.InvariantCulture)
                    : (object)Regex.Replace(t, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value));
            }
            return r;
        }
    }

    /// <summary>One element of an HTuple (result of the indexer), or a free-standing value assigned through it.</summary>
    public class HTupleElements
    {
        readonly HTuple parent; readonly int index;
        internal HTupleElements(HTuple parent, int index) { this.parent = parent; this.index = index; }
        internal HTupleElements(object value) { parent = new HTuple(new[] { value }); index = 0; }
        internal object Value => parent.Get(index);

        public double D => HTuple.ToD(Value);
        public int I => HTuple.ToI(Value);
        public long L => HTuple.ToL(Value);
        public string S => HTuple.ToS(Value);
        public object O => Value;
        public override string ToString() => S;

        public static implicit operator HTupleElements(int v) => new HTupleElements((long)v);
        public static implicit operator HTupleElements(long v) => new HTupleElements(v);
        public static implicit operator HTupleElements(double v) => new HTupleElements(v);
        public static implicit operator HTupleElements(string v) => new HTupleElements(v);
        public static implicit operator double(HTupleElements e) => e.D;
        public static implicit operator string(HTupleElements e) => e.S;
        public static implicit operator HTuple(HTupleElements e) => new HTuple(new[] { e.Value });
        public static explicit operator int(HTupleElements e) => e.I;
        public static explicit operator long(HTupleElements e) => e.L;

        static HTuple T(HTupleElements e) => new HTuple(new[] { e.Value });
        public static HTuple operator +(HTupleElements a, HTupleElements b) => T(a) + T(b);
        public static HTuple operator -(HTupleElements a, HTupleElements b) => T(a) - T(b);
        public static HTuple operator *(HTupleElements a, HTupleElements b) => T(a) * T(b);
        public static HTuple operator /(HTupleElements a, HTupleElements b) => T(a) / T(b);
        public static bool operator <(HTupleElements a, HTupleElements b) => HTuple.Cmp(T(a), T(b)) < 0;
        public static bool operator >(HTupleElements a, HTupleElements b) => HTuple.Cmp(T(a), T(b)) > 0;
        public static bool operator <=(HTupleElements a, HTupleElements b) => HTuple.Cmp(T(a), T(b)) <= 0;
        public static bool operator >=(HTupleElements a, HTupleElements b) => HTuple.Cmp(T(a), T(b)) >= 0;
    }
#pragma warning restore CS0660, CS0661
}

// Stand-in for BreakInfinity's BigDouble, which no registry serves: a small working replacement with
// only the members src/ calls. A value is a mantissa times a power of ten, so it holds numbers past
// double's range.
using System;

namespace BreakInfinity {
    public struct BigDouble : IFormattable {
        // Below Limit the mantissa holds the whole value and the exponent is 0, so results and text
        // are double's; past it the mantissa is kept in [1, 10). The default value is 0.
        const double Limit = 1e300;
        readonly double mantissa;
        readonly long exponent;

        BigDouble (double mantissa, long exponent) {
            this.mantissa = mantissa;
            this.exponent = exponent;
        }

        /// <summary>
        /// The same value with its mantissa in [1, 10), or 0.
        /// </summary>
        static (double mantissa, long exponent) Normalize (double mantissa, long exponent) {
            if (mantissa == 0 || !double.IsFinite(mantissa))
                return (mantissa, exponent);

            int shift = (int)Math.Floor(Math.Log10(Math.Abs(mantissa)));
            mantissa /= Math.Pow(10, shift);
            // Log10 may miss by one at a power of ten.
            if (Math.Abs(mantissa) >= 10) { mantissa /= 10; shift++; }
            if (Math.Abs(mantissa) < 1) { mantissa *= 10; shift--; }
            return (mantissa, exponent + shift);
        }

        /// <summary>
        /// mantissa times 10 to exponent, held whole in the mantissa where it is within the limit.
        /// </summary>
        static BigDouble Of (double mantissa, long exponent) {
            double size = Math.Abs(mantissa);
            if (size == 0 || !double.IsFinite(size) || exponent == 0 && size > 1 / Limit && size < Limit)
                return new BigDouble(mantissa, 0);

            (mantissa, exponent) = Normalize(mantissa, exponent);
            return Math.Abs(exponent) < 300 ? new BigDouble(mantissa * Math.Pow(10, exponent), 0) : new BigDouble(mantissa, exponent);
        }

        double ToDouble ()
            => mantissa * Math.Pow(10, exponent);

        public static implicit operator BigDouble (double value)
            => Of(value, 0);

        public static BigDouble operator + (BigDouble a, BigDouble b) {
            // A zero's exponent is 0, so the sum of exponents is the other's.
            if (a.exponent == 0 && b.exponent == 0 || a.mantissa == 0 || b.mantissa == 0)
                return Of(a.mantissa + b.mantissa, a.exponent + b.exponent);

            var (ma, ea) = Normalize(a.mantissa, a.exponent);
            var (mb, eb) = Normalize(b.mantissa, b.exponent);
            if (ea < eb)
                (ma, ea, mb, eb) = (mb, eb, ma, ea);
            // Past 17 digits the smaller one does not change the larger.
            return ea - eb > 17 ? Of(ma, ea) : Of(ma + mb / Math.Pow(10, ea - eb), ea);
        }

        public static BigDouble operator - (BigDouble a, BigDouble b)
            => a + new BigDouble(-b.mantissa, b.exponent);

        public static BigDouble operator * (BigDouble a, BigDouble b)
            => Combine(a, b, 1, (x, y) => x * y);

        public static BigDouble operator / (BigDouble a, BigDouble b)
            => Combine(a, b, -1, (x, y) => x / y);

        /// <summary>
        /// Multiplies or divides in double where the result stays well within its range, else the
        /// normalized mantissas, adding or subtracting the exponents.
        /// </summary>
        static BigDouble Combine (BigDouble a, BigDouble b, int sign, Func<double, double, double> operation) {
            var (ma, ea) = Normalize(a.mantissa, a.exponent);
            var (mb, eb) = Normalize(b.mantissa, b.exponent);
            long exponent = ea + sign * eb;
            return a.exponent == 0 && b.exponent == 0 && Math.Abs(exponent) < 290
                ? Of(operation(a.mantissa, b.mantissa), 0)
                : Of(operation(ma, mb), exponent);
        }

        public static bool operator >= (BigDouble a, BigDouble b)
            => (a - b).mantissa >= 0;

        public static bool operator <= (BigDouble a, BigDouble b)
            => (b - a).mantissa >= 0;

        public static BigDouble Pow (BigDouble value, BigDouble power) {
            double result = Math.Pow(value.ToDouble(), power.ToDouble());
            if (value.exponent == 0 && power.exponent == 0 && (double.IsFinite(result) && result != 0 || value.mantissa == 0))
                return Of(result, 0);

            // Past double's range: the power's logarithm split into a whole exponent and a mantissa.
            double log = (Math.Log10(value.mantissa) + value.exponent) * power.ToDouble();
            double whole = Math.Floor(log);
            return Of(Math.Pow(10, log - whole), (long)whole);
        }

        public static BigDouble Sqrt (BigDouble value)
            => value.exponent % 2 == 0
                ? Of(Math.Sqrt(value.mantissa), value.exponent / 2)
                : Of(Math.Sqrt(value.mantissa * 10), (value.exponent - 1) / 2);

        public override string ToString ()
            => ToString(null, null);

        public string ToString (string format)
            => ToString(format, null);

        /// <summary>
        /// Within double's range, the text double gives with the same format; past it, the mantissa
        /// and the exponent, e.g. 1.5E+400.
        /// </summary>
        public string ToString (string format, IFormatProvider provider) {
            double value = ToDouble();
            return exponent == 0 || double.IsFinite(value) && value != 0
                ? value.ToString(format, provider)
                : $"{mantissa.ToString("0.##", provider)}E{exponent:+0;-0}";
        }
    }
}

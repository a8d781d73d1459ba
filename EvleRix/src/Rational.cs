/*
 * Decodes Exif rational values from raw property bytes. Rational reads one 8-byte
 * numerator/denominator pair. GPSRational splits a 24-byte GPS coordinate into three such pairs
 * and converts them to signed decimal degrees, where a W or S reference string makes the result
 * negative.
 */
using System;

namespace EvleRix 
{

    internal sealed class Rational
    {
        private int _num;
        private int _denom;

        /// <summary>
        /// Bytes 0–3 become the numerator and 4–7 the denominator through BitConverter, so byte
        /// order follows the machine; the array needs at least eight bytes.
        /// </summary>
        public Rational(byte[] bytes)
        {
            byte[] numerator = new byte[4];
            byte[] denominator = new byte[4];

            Array.Copy(bytes, 0, numerator, 0, 4);
            Array.Copy(bytes, 4, denominator, 0, 4);

            _num = BitConverter.ToInt32(numerator, 0);
            _denom = BitConverter.ToInt32(denominator, 0);
        }
        public double ToDouble()
        {
            // The result is rounded to four decimals, so 1234/100 gives 12.34. A zero denominator
            // yields infinity or NaN instead of an exception, because the division is done in
            // double.
            return System.Math.Round(Convert.ToDouble(_num) / Convert.ToDouble(_denom), 4);

        }
        public string ToString(string separator)
        {
            return _num.ToString() + separator + _denom.ToString();
        }
        public override string ToString()
        {
            return this.ToString("/");
        }
    }

    internal sealed class GPSRational
    {
        private Rational _hours;
        private Rational _minutes;
        private Rational _seconds;
        private string _sign;
        private byte[] _byteval;

        public Rational Hours
        {
            get { return _hours; }
            set { _hours = value; }
        }

        public Rational Minutes
        {
            get { return _minutes; }
            set { _minutes = value; }
        }

        public Rational Seconds
        {
            get { return _seconds; }
            set { _seconds = value; }
        }

        public GPSRational(byte[] bytes, string sign)
        {
            byte[] bhours = new byte[8];
            byte[] bminutes = new byte[8];
            byte[] bseconds = new byte[8];

            _sign = sign;

            Array.Copy(bytes, 0, bhours, 0, 8);
            Array.Copy(bytes, 8, bminutes, 0, 8);
            Array.Copy(bytes, 16, bseconds, 0, 8);

            _hours = new Rational(bhours);
            _minutes = new Rational(bminutes);
            _seconds = new Rational(bseconds);

            _byteval = bytes;

        }

        public override string ToString()
        {
            return _hours.ToDouble() + "° " + _minutes.ToDouble() + "' " + _seconds.ToDouble() +"\"";
        }

        public bool IsRightFormat()
        {
            return _minutes.ToDouble() <= 59;

        }
        public string ToString(string separator)
        {
            return (_hours.ToDouble()) + separator + (_minutes.ToDouble()) + separator + (_seconds.ToDouble());
        }

        public double ToDouble()
        {
            double d;
            int i, j;

            // When minutes exceed 59, the numerators of the first two pairs are read instead as an
            // integer part and a fraction scaled by 10^8; i=12 with j=34500000 gives 12.345.
            if (_minutes.ToDouble() > 59)
            {
                i = BitConverter.ToInt32(_byteval, 0);
                j = BitConverter.ToInt32(_byteval, 8);

                System.Console.WriteLine(i.ToString() + " - " + j.ToString());

                d = (j / (1.0 * Math.Pow(10.0, 8.0))) + i;

                if (_sign.ToUpper() == "W" || _sign.ToUpper() == "S")
                {
                    d = d * -1;
                }
                return d;
            }

            double d1;
            // Example: 45/1, 30/1, 1234/100 gives 45 + 0.5 + 0.0034278 ≈ 45.5034, negated for S or
            // W.
            d1 = _hours.ToDouble() + (_minutes.ToDouble() / 60) + (_seconds.ToDouble() / 3600);
            if (_sign.ToUpper() == "W" || _sign.ToUpper() == "S")
            {
                return -d1;
            }
                
            return d1;

        }


    }
}

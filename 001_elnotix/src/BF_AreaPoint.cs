/*
 * Holds one zone point as three doubles: a distance X and the heights H1 and H2 where the zone
 * starts and ends, all in metres according to the property descriptions. The System.ComponentModel
 * attributes show each property under a display name and description in property-grid style
 * editors.
 */
using System;
using System.ComponentModel;

namespace BlastFurnaceGraphics
{
    [Serializable]
    public struct BF_AreaPoint
    {
        private double x;

        [Browsable(true)]
        [DisplayName("X")]
        [Description("Расстояние вдоль от оси фурмы вдоль радиуса печи, м")]
        public double X
        {
            get { return x; }
            set { x = value; }
        }
        private double h1;
        [Description("Высота точки начала зоны, м")]
        [DisplayName("Н1")]
        [Browsable(true)]
        public double H1
        {
            get { return h1; }
            set { h1 = value; }
        }
        private double h2;
        [Browsable(true)]
        [Description("Высота точки конца зоны, м")]
        [DisplayName("Н2")]
        public double H2
        {
            get { return h2; }
            set { h2 = value; }
        }
        public BF_AreaPoint(double xi, double h1i, double h2i)
        {
            x = xi;
            h1 = h1i;
            h2 = h2i;
        }

        public override string ToString()
        {
            // Produces "{x;h1;h2}" with the current culture's number format, so the decimal
            // separator depends on the machine's regional settings.
            return "{" + x + ";" + h1 + ";" + h2 + "}";
        }
    }
}

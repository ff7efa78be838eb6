using System.ComponentModel;

namespace BlastFurnaceGraphics

{
    /// <summary>
    /// Общие параметры доменной печи
    /// </summary>
    public class BlastFurnaceGeometry
    {
        /// <summary>
        /// Высота колошника
        /// </summary>
        protected double h_k;
        /// <summary>
        /// Высота шахты
        /// </summary>
        protected double h_sh;
        /// <summary>
        /// Высота распара
        /// </summary>
        protected double h_r;
        /// <summary>
        /// Высота заплечиков
        /// </summary>
        protected double h_z;
        /// <summary>
        /// высота горна
        /// </summary>
        protected double h_g;
        /// <summary>
        /// Диаметр колошника
        /// </summary>
        protected double d_k;
        /// <summary>
        /// Диаметр распара
        /// </summary>
        protected double d_r;
        /// <summary>
        /// Диаметр горна
        /// </summary>
        protected double d_g;
        /// <summary>
        /// Высота размещения фурм
        /// </summary>
        public double h_furm;

       /// <summary>
       /// Default furnace dimensions in metres. Neither this constructor nor the property setters
       /// check the values, so zero or negative sizes are stored as given.
       /// </summary>
       public BlastFurnaceGeometry()
        {
              // The bosh is the widest of the three diameters here (10.9 > 9.75 > 7.3), which
              // keeps GetMinX negative by default.
              d_k = 7.3;
              d_r = 10.9;
              d_g = 9.75;

                h_k = 2.9;
              h_sh = 18.2;
              h_r = 1.7;
              h_z = 3;
              h_g = 3.6;
              h_furm = 0.4;
        }

        /// <summary>
        /// Высота колошника, м.
        /// </summary>
        [DisplayName("Высота колошника")]
        [Description("Высота колошника, м")]
        [Browsable(true)]
        public double H_Kolosh { get { return h_k; } set { h_k = value; } }

        /// <summary>
        /// Высота шахты, м
        /// </summary>
        [DisplayName("Высота шахты")]
        [Description("Высота шахты, м")]
        [Browsable(true)]
        public double H_Shaft { get { return h_sh; } set { h_sh = value; } }

        /// <summary>
        /// Высота распара, м
        /// </summary>
        [Browsable(true)]
        [Description("Высота распара, м")]
        [DisplayName("Высота распара")]
        public double H_Rasp { get { return h_r; } set { h_r = value; } }

        /// <summary>
        /// Высота заплечиков, м
        /// </summary>
        [Browsable(true)]
        [Description("Высота заплечиков, м")]
        [DisplayName("Высота заплечиков")]
        public double H_Zapl { get { return h_z; } set { h_z = value; } }

        /// <summary>
        /// Высота горна, м
        /// </summary>
        [Browsable(true)]
        [DisplayName("Высота горна")]
        [Description("Высота горна, м")]
         public double H_Hearth { get { return h_g; } set { h_g = value; } }

        /// <summary>
        /// Диаметр колошника, м
        /// </summary>
        [DisplayName("Диаметр колошника")]
        [Description("Диаметр колошника, м")]
        [Browsable(true)]
        public double D_Kolosh { get { return d_k; } set { d_k = value; } }

        /// <summary>
        /// Диаметр распара, м
        /// </summary>
        [Browsable(true)]
        [Description("Диаметр распара, м")]
        [DisplayName("Диаметр распара")]
        public double D_Rasp { get { return d_r; } set { d_r = value; } }

        /// <summary>
        /// Диаметр горна, м
        /// </summary>
        [Browsable(true)]
        [DisplayName("Диаметр горна")]
        [Description("Диаметр горна, м")]
         public double D_Hearth { get { return d_g; } set { d_g = value; } }

        /// <summary>
        /// Высота фурм, м
        /// </summary>
        [Browsable(false)]
         public double H_furm { get { return h_furm; } set { h_furm = value; } }
        /// <summary>
        /// Полная высота доменной печи
        /// </summary>
        public double GetHeight()
        {
            // Sum of the five stacked sections, top to bottom. h_furm is not part of the total.
            // With the defaults: 2.9 + 18.2 + 1.7 + 3 + 3.6 = 29.4 m.
            return h_k + h_sh + h_r + h_z + h_g;
        }
        /// <summary>
        /// Минимальный отрицательный (левый внешний) край схемы. По горизонтали 0 находится в центре.
        /// </summary>
        public float GetMinX()
        {
            // Half the difference between the hearth and bosh diameters, minus a 0.1 margin; it is
            // negative only while D_Rasp exceeds D_Hearth by more than 0.2. With the defaults:
            // (9.75 - 10.9) * 0.5 - 0.1 = -0.675.
            return (float)((D_Hearth - D_Rasp) * 0.5) - 0.1F;
        }
    }
}

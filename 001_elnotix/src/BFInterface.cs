/*
 * Holds a named chart region as a list of points, each with an x value and a lower and an upper
 * height, together with its display settings: fill colour, side, style and a closing flag. Points
 * come from the constructors or AddPoint and are read back as two PointF arrays, the lower edge
 * from H1 and the top edge from H2. A legend entry draws a sample rectangle in the area's style
 * next to its name, using the font and text colour from BFV_Settings.Current.
 * MeasureLegendaItemHeight computes the height of that entry with the same text width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace BlastFurnaceGraphics
{
    [Serializable]
    public class BF_Area
    {
        /// <summary>
        /// The sample size is shared by every area, and LegendaRectHeight is also the smallest
        /// legend item height.
        /// </summary>
        public static int LegendaRectHeight = 20;
        public static int LegendaRectWidth = 40;

        /// <summary>
        /// Each constructor creates this list, and the Points setter refills it rather than
        /// replacing it.
        /// </summary>
        protected List<BF_AreaPoint> points;
        protected Color fill_color; 	//Цвет, которым заливается область, 
        //или цвет линии, в зависимости от стиля
        protected string name;     	//Название области
        //	(смотреть BF_Areas)
        protected BF_AreaPosition _pos;
        protected Boolean _MustBeClosed;  //Если false - область не обязательно закрывать
        protected BF_AreaStyle _style;     //Стиль отображения области


        [Description("Список точек, задающих границы области")]
        [DisplayName("Список точек")]
        [Browsable(true)]
        public  List<BF_AreaPoint> Points
        {
            get
            {
                return points;
            }
            set
            {
                // The new items are copied to an array before Clear, so assigning the area's own
                // list keeps its points instead of emptying it. A null value throws from ToArray.
                BF_AreaPoint[] v = value.ToArray();
                points.Clear();
                points.AddRange(v);
            }
        }
        

        [Browsable(true)]
        [DisplayName("Цвет заливки")]
        [Description("Цвет заливки области")]
        public Color FillColor
        {
            set
            {
                fill_color = value;
            }
            get
            {
                return fill_color;
            }
        }
        

        [Description("Название области")]
        [DisplayName("Название")]
        [Browsable(true)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [Browsable(false)]
        public BF_AreaPosition Position
        {
            set
            {
                _pos = value;
            }
            get
            {
                return _pos;
            }
        }


        [Browsable(false)]
        public bool MustBeClosed
        {
            set
            {
                _MustBeClosed = value;
            }
            get
            {
                return _MustBeClosed;
            }
        }

        [Browsable(false)]
        public BF_AreaStyle Style
        {
            set
            {
                _style = value;
            }
            get
            {
                return _style;
            }
        }


        public int GetCountOfPoints()
        {
            return points.Count;
        }

        /// <summary>
        /// Sets the defaults but not the point list, which each constructor creates afterwards.
        /// MustBeClosed keeps the bool default of false.
        /// </summary>
        protected void Init()
        {
            name = "";
            this.FillColor = Color.Green;
            _pos = BF_AreaPosition.SYMMETRIC;
            _style = BF_AreaStyle.FILLED;
        }

        public BF_Area()
        {
            Init();
            points = new List<BF_AreaPoint>();
        }

        public BF_Area(IEnumerable<BF_AreaPoint> ie)
        {
            Init();
            // The sequence is enumerated twice, once for the capacity and once for AddRange, so it
            // must yield the same items both times.
            points = new List<BF_AreaPoint>(ie.Count());
            points.AddRange(ie);
        }

        public BF_Area(IEnumerable<double> x, IEnumerable<double> h1, IEnumerable<double> h2)
        {
            Init();
            points = new List<BF_AreaPoint>();
            // When the lengths differ, the area is left empty with no error. For example, three x
            // values with two h1 values give zero points.
            if (x.Count() != h1.Count())
                return;
            if (h2.Count() != h1.Count())
                return;
            for (int i = 0; i < x.Count(); i++)
            {
                BF_AreaPoint p = new BF_AreaPoint(x.ElementAt(i), h1.ElementAt(i), h2.ElementAt(i));
                points.Add(p);
            }

        }

        public void AddPoint(double x, double h1, double h2)
        {
            BF_AreaPoint p = new BF_AreaPoint(x, h1, h2);
            points.Add(p);
        }

        /// <summary>
        /// Only p1.X is used for x. p1.Y becomes H1, p2.Y becomes H2, and p2.X is ignored.
        /// </summary>
        public void AddPoint(System.Drawing.PointF p1, System.Drawing.PointF p2)
        {
            BF_AreaPoint p = new BF_AreaPoint(p1.X, p1.Y, p2.Y);
            points.Add(p);
        }

        public void Clear()
        {
            points.Clear();
        }

        /// <summary>
        /// Doubles are narrowed to float. An area with no points gives an empty array.
        /// </summary>
        public System.Drawing.PointF[] GetLowerPoints()
        {
            System.Drawing.PointF[] RES = new System.Drawing.PointF[this.GetCountOfPoints()];
            for (int i = 0; i < this.GetCountOfPoints(); i++)
                RES[i] = new PointF((float)points[i].X, (float)this.points[i].H1);
            return RES;
        }

        /// <summary>
        /// Pairs with GetLowerPoints index by index, since both arrays follow the same point order.
        /// </summary>
        public System.Drawing.PointF[] GetTopPoints()
        {
            System.Drawing.PointF[] RES = new PointF[this.GetCountOfPoints()];
            for (int i = 0; i < this.GetCountOfPoints(); i++)
                RES[i] = new PointF((float)points[i].X, (float)points[i].H2);
            return RES;
        }


        /// <summary>
        /// Makes the area show by its name in lists and property grids.
        /// </summary>
        public override string ToString()
        {
            return name.ToString();
        }

        /// <summary>
        /// The constructor builds a new list, so adding or removing points on the copy does not
        /// change this area's list.
        /// </summary>
        public BF_Area Copy()
        {
            BF_Area RES = new BF_Area(this.points);
            RES.Name = this.Name;
            RES.FillColor = this.FillColor;
            RES.Position = this.Position;
            RES.MustBeClosed = this.MustBeClosed;
            RES.Style = this.Style;

            return RES;
        }


        public void DrawLegendaItem(System.Drawing.Graphics g, System.Drawing.Rectangle rc)
        {
            //Рисуем прямоугольнег
            System.Drawing.Rectangle Rect = new Rectangle();
            // Centres the sample vertically in rc. For example, rc.Top = 100 and Height = 30 give
            // y = 115, so the 40×20 rectangle starts at Y = 105.
            int y = rc.Top + rc.Height / 2;
            Rect.X = rc.X;
            Rect.Y = y - (BF_Area.LegendaRectHeight / 2);
            Rect.Width = BF_Area.LegendaRectWidth;
            Rect.Height = BF_Area.LegendaRectHeight;
            // Moves the text area right by the sample width plus a 5-pixel gap. rc is a struct
            // parameter, so the caller's rectangle is unchanged.
            rc.X = rc.X + BF_Area.LegendaRectWidth + 5;
            rc.Width = rc.Width - (BF_Area.LegendaRectWidth + 5);

            System.Drawing.Brush b = System.Drawing.Brushes.White;
            System.Drawing.Pen p = System.Drawing.Pens.Black;
            System.Drawing.Brush fb = new System.Drawing.SolidBrush(BFV_Settings.Current.FontColor);
            System.Drawing.Font f = BFV_Settings.Current.TextFont;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;

            // FILLED shows a solid colour swatch with no outline. LINE and DOT_LINE show only a
            // 3-pixel outline in the area colour, solid or dotted.
            switch (this.Style)
            {
                case BF_AreaStyle.FILLED:
                    b = new System.Drawing.SolidBrush(fill_color);
                    p = new Pen(Color.Transparent);
                    break;

                case BF_AreaStyle.DOT_LINE:
                    b = new System.Drawing.SolidBrush(Color.Transparent);
                    p = new Pen(fill_color);
                    p.Width = 3;
                    p.DashStyle = DashStyle.Dot;

                    break;

                case BF_AreaStyle.LINE:
                    b = new System.Drawing.SolidBrush(Color.Transparent);
                    p = new Pen(fill_color);
                    p.Width = 3;
                    p.DashStyle = DashStyle.Solid;
                    break;
            }

            g.FillRectangle(b, Rect);
            g.DrawRectangle(p, Rect);

            //Рисуем название
            g.DrawString(this.name, f, fb, rc, sf);

            // The font is not disposed, because it belongs to the shared settings object.
            b.Dispose();
            p.Dispose();
            fb.Dispose();
            sf.Dispose();

        }

       

        //Измерение высоты элемента легенды
        public float MeasureLegendaItemHeight(System.Drawing.Graphics g, System.Drawing.Rectangle rc)
        {
            // Applies the same shift as DrawLegendaItem, so the text wraps at the same width in
            // both methods.
            rc.X = rc.X + BF_Area.LegendaRectWidth + 5;
            rc.Width = rc.Width - (BF_Area.LegendaRectWidth + 5);
            System.Drawing.Font f = BFV_Settings.Current.TextFont;


           
            // MeasureString wraps the name at rc.Width. A one-line name 14 pixels high is raised
            // to the 20-pixel sample height, while a longer wrapped name keeps its own height.
            float h = g.MeasureString(this.Name, f, rc.Width).Height;
            if (h < BF_Area.LegendaRectHeight)
                h = BF_Area.LegendaRectHeight;

            return h;
        }

    }

    //Enums
    public enum BF_AreaPosition
    {
        /// <summary>
        /// Chooses which sector of the chart the area is drawn in.
        /// </summary>
        RIGHT,		//Только в секторе укатки
        LEFT,		//Только в подготовительном
        SYMMETRIC	//Симмeтрично на оба сектора
    }

    /// <summary>
    /// Decides between a filled region and an outline only, as shown in the legend sample.
    /// </summary>
    public enum BF_AreaStyle
    {
        FILLED,
        LINE,
        DOT_LINE
    }
    
    
}

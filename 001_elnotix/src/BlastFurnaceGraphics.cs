/*
 * Defines a named series of points with line colour, width and dash style that can draw its own
 * legend entry, and a serializable settings object that holds the appearance of lines, axes and
 * legend text. BF_Diagram reads its legend text colour and font from the shared
 * BFV_Settings.Current instance, so any change to that instance affects every legend drawn
 * afterwards. Settings are stored with the SOAP formatter through Save and LoadData. LoadData
 * returns a new object and leaves Current unchanged, so a caller must assign the result to Current
 * for it to take effect.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace BlastFurnaceGraphics
{
    public class BF_Diagram
    {
        protected List<PointF> _points = new List<PointF>();
        protected Color _LineColor = Color.Red;
        protected int _LineWidth = 3;
        protected string _name = "";
        protected float _max = 1.0f;
        protected float _min;
        public BF_AreaPosition position = BF_AreaPosition.LEFT;
        public float h = 3.0f;
        public float h0;
        protected DashStyle _style;
        /// <summary>
        /// Width in pixels of the sample line at the left of each legend entry; the text starts
        /// this many pixels, plus a 5-pixel gap, to the right.
        /// </summary>
        public static int LegendaLineWidth = 40;

        public BF_Diagram(IEnumerable<PointF> pts)
        {
            // Copies the sequence into a new list, so later changes to pts do not reach the
            // diagram.
            _points = new List<PointF>(pts);
        }

        public BF_Diagram()
        {
            _points = new List<PointF>();
        }

        /// <summary>
        /// n sets only the initial capacity; the list starts empty.
        /// </summary>
        public BF_Diagram(int n)
        {
            _points = new List<PointF>(n);
        }

        /// <summary>
        /// Sets only the name; the point list stays the empty list from the field initializer.
        /// </summary>
        public BF_Diagram(string n)
        {
            _name = n;
        }
        public Color LineColor
        {
            get { return _LineColor; }
            set { _LineColor = value; }
        }
        public DashStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }
        /// <summary>
        /// Название
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Максимальное значение диаграммы
        /// </summary>
        public float MaxValue
        {
            get { return _max; }
            set { _max = value; }
        }
        public float MinValue
        {
            get { return _min; }
            set { _min = value; }
        }
        /// <summary>
        /// Толщина отрисовки линии
        /// </summary>
        public int LineWidth
        {
            get { return _LineWidth; }
            set
            {
                // Zero and negative widths are ignored, and the previous value is kept.
                if (value <= 0) return;
                _LineWidth = value;
            }
        }
        /// <summary>
        /// Точки диаграммы  
        /// </summary>
        public List<PointF> Points
        {
            get { return _points; }
            // Keeps the given list itself rather than a copy, so the caller and the diagram share
            // it.
            set { _points = value; }
        }

        public void AddPoint(float x, float y)
        {
            PointF p = new PointF(x, y);
            _points.Add(p);
        }

        public void AddPoint(double x, double y)
        {
            PointF p = new PointF((float)x, (float)y);
            _points.Add(p);
        }

        public void AddPoint(PointF p)
        {
            _points.Add(p);
        }

        public void Clear()
        {
            _points.Clear();
        }

        public void DrawLegendaItem(Graphics g, Rectangle rc)
        {
            // Vertical centre of the entry rectangle, where the sample line is drawn.
            int y = rc.Top + rc.Height / 2;
            // Narrows the text area so it starts after the sample line and a 5-pixel gap. For
            // example, with rc.X = 10 and width 200 the text gets X = 55 and width 155, and the
            // line below runs from 55 - 45 = 10 to 55 - 5 = 50.
            rc.X += LegendaLineWidth + 5; rc.Width -= LegendaLineWidth + 5;
            Pen p;
            Brush b = new SolidBrush(BFV_Settings.Current.FontColor);
            Font f = BFV_Settings.Current.TextFont;
            StringFormat fmt = new StringFormat();
            fmt.LineAlignment = StringAlignment.Center;

            p = new Pen(this.LineColor);
            p.Width = this.LineWidth;
            p.DashStyle = this.Style;
            g.DrawLine(p, rc.X - (LegendaLineWidth + 5), y, rc.X - 5, y);
            g.DrawString(this.Name, f, b, rc, fmt);
            // Pen, brush and format are created on each call and disposed here; the font belongs
            // to the shared settings and is left alone.
            p.Dispose();
            b.Dispose();
            fmt.Dispose();
        }
        public float MeasureLegendaItemHeight(Graphics g, Rectangle rc)
        {
            // Uses the same narrowed width as DrawLegendaItem, so the measured wrap height matches
            // the text as drawn.
            rc.X += LegendaLineWidth + 5; rc.Width -= LegendaLineWidth + 5;
            Font f = BFV_Settings.Current.TextFont;
            // This local h hides the public field h; the field is not read or changed here.
            float h = g.MeasureString(this.Name, f, rc.Width).Height;
            // Enforces a minimum of 20, so even a short single-line name gets at least that row
            // height.
            if (h < 20) h = 20;
            return h;
        }
    }

    [Serializable]
    public class BFV_Settings
    {

        /// <summary>
        /// Process-wide instance that legend drawing reads; it is a public field and can be
        /// replaced at any time.
        /// </summary>
        public static BFV_Settings Current = new BFV_Settings();

        public Color _LineColor = Color.Black;
        public int _LineWidth = 2;

        public bool _fDrawXAxis = true;

        public Color _AxisColor = Color.Gray;
        public int _AxisWidth = 1;
        public Font _Font;

        public Color _FontColor = Color.Black;

        /// <summary>
        /// Builds the default legend font, Arial at size 10.
        /// </summary>
        public BFV_Settings()
        {
            FontFamily family = new FontFamily("Arial");
            _Font = new Font(family, 10);
        }


        [System.ComponentModel.Description("Цвет линии границы доменной печи")]
        [System.ComponentModel.DisplayName("Цвет линии")]
        [System.ComponentModel.Category("Линия")]
        public Color LineColor
        {
            get { return _LineColor; }
            set { _LineColor = value; }
        }

        [System.ComponentModel.DisplayName("Толщина линии")]
        [System.ComponentModel.Description("Толщина линии границы доменной печи, в точках")]
        [System.ComponentModel.Category("Линия")]
        public int LineWidth
        {
            get { return _LineWidth; }
            set
            {
                // Values outside the range 1 to 10 are ignored, keeping the current width.
                if (value <= 0 || value > 10) return;
                _LineWidth = value;
            }
        }

        [System.ComponentModel.DisplayName("Отображать ось фурм")]
        [System.ComponentModel.Description("Если включено, отображается ось фурм (горизонтальная ось координат)")]
        [System.ComponentModel.Category("Оси")]
        public bool fDrawXAxis
        {
            get { return _fDrawXAxis; }
            set { _fDrawXAxis = value; }
        }

        [System.ComponentModel.Description("Цвет осей")]
        [System.ComponentModel.DisplayName("Цвет осей")]
        [System.ComponentModel.Category("Оси")]
        public Color AxisColor
        {
            get { return _AxisColor; }
            set { _AxisColor = value; }
        }

        [System.ComponentModel.Description("Толщина осей, в точках")]
        [System.ComponentModel.DisplayName("Толщина осей")]
        [System.ComponentModel.Category("Оси")]
        public int AxisWidth
        {
            get { return _AxisWidth; }
            set
            {
                // Same 1 to 10 range as LineWidth; other values are ignored.
                if (value <= 0 || value > 10) return;
                _AxisWidth = value;
            }
        }


        [System.ComponentModel.DisplayName("Цвет текста")]
        [System.ComponentModel.Description("Цвет текста, отображаемого на легенде")]
        [System.ComponentModel.Category("Легенда")]
        public Color FontColor
        {
            get { return _FontColor; }
            set { _FontColor = value; }
        }

        [System.ComponentModel.DisplayName("Шрифт")]
        [System.ComponentModel.Description("Шрифт текста, отображаемого на легенде")]
        [System.ComponentModel.Category("Легенда")]
        public Font TextFont
        {
            get { return _Font; }
            set { _Font = value; }
        }

        public void Save(string file)
        {
            // Creates or overwrites the file and writes all fields of this object in SOAP format.
            Stream s = File.Create(file);
            SoapFormatter format = new SoapFormatter();
            format.Serialize(s, this);
            s.Close();
        }

        public static BFV_Settings LoadData(string file)
        {
            SoapFormatter format = new SoapFormatter();
            // The result is cast to BFV_Settings, so a file holding another type throws
            // InvalidCastException; the stream is closed even if deserialization fails.
            using (Stream s = File.OpenRead(file))
                return (BFV_Settings)format.Deserialize(s);
        }
    }
}

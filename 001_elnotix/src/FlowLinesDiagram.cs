/*
 * Stores a velocity field on a rectangular grid: coordinate arrays x and y and per-node components
 * vx and vy. DrawLine traces a streamline from a start point. Each step turns the position into
 * fractional grid indices with IndexFromX and IndexFromY, interpolates velocity with GetVX and
 * GetVY, and moves about one cell along that direction using GetX and GetY. The collected points
 * are scaled into a rectangle and drawn as a curve. The legend methods measure and draw a sample
 * line plus Name using the font and colours from BFV_Settings.Current. The constructor only
 * allocates zeroed arrays, so callers must fill x, y, vx and vy before drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BlastFurnaceGraphics
{
	public class FlowLinesDiagram
     {
        /// <summary>
        /// Index lookup and scaling assume x and y ascend with distinct neighbours, and that the
        /// last element is the largest coordinate.
        /// </summary>
        public float[] x;
        public float[] y;
        public float[,] vx;
        public float[,] vy;
        public Color LineColor {get { return _LineColor; } set { _LineColor = value;}}
        public string Name {get { return _name; } set { _name = value; }}
		/// <summary>
		/// Static, so every diagram's legend uses the same sample-line length in pixels, followed
		/// by a 5 pixel gap before the text.
		/// </summary>
		public static int LegendaLineWidth=40;
		/// <summary>
		/// Zero or negative widths are ignored and the previous width is kept.
		/// </summary>
		public int LineWidth { get { return _LineWidth; } set { if (value <= 0) { return; } _LineWidth = value; } }
        public bool visible = true;

		protected string _name = "";
        protected Color _LineColor = Color.Black;
        protected int _LineWidth = 1;
        public FlowLinesDiagram(int n, int m)
        {
            visible = true;
            x = new float[n];
            y = new float[m];
            vx = new float[n, m];
            vy = new float[n, m];
        }
        /// <summary>
        /// Scans linearly for the cell with x[i] &lt;= x1 &lt; x[i+1] and returns i plus the
        /// fraction across it. For x = {0,2,5}, x1 = 3 gives 1 + 1/3 ≈ 1.333. Values below x[0],
        /// values at or above the last coordinate, and arrays shorter than two give NaN.
        /// </summary>
        public float IndexFromX(float x1)
        {
            for (int i = 0; i < x.Length-1; i++)
            {
                if (x1 < x[i + 1] && x1 >= x[i])
                {
                    float res = (x1 - x[i]) / (x[i + 1] - x[i]) + i;
                    return res;
                }
            }
            return float.NaN;
        }
        public float IndexFromY(float y1)
        {
            for (int i = 0; i < y.Length-1; i++)
            {
                if (y1 < y[i + 1] && y1 >= y[i])
                {
                    float res = (y1 - y[i]) / (y[i + 1] - y[i]) + i;
                    return res;
                }
            }
            return float.NaN;
        }
        /// <summary>
        /// Bilinear interpolation at fractional indices. For i = 1.5 and j = 0.25, A1 is halfway
        /// between vx[1,0] and vx[2,0], A2 is halfway along row 1, and the result is A1 + 0.25·(A2
        /// − A1). An index landing exactly on the last node also returns NaN.
        /// </summary>
        public float GetVX(float i, float j)
        {
            if (i< 0 || j < 0)
                return float.NaN;
            if (i >= x.Length || j >= y.Length)
                return float.NaN;
            int k = (int)Math.Floor(i);
            int l = (int)Math.Floor(j);
            if (k >= x.Length-1 || l >= y.Length-1)
                return float.NaN;
            if (k < 0 || l < 0)
                return float.NaN;
            float A1 = (i - k) * (vx[k+1, l] - vx[k, l]) + vx[k, l];
            float A2 = (i - k) * (vx[k + 1, l+1] - vx[k, l+1]) + vx[k, l+1];
            float res = (A2 - A1) * (j - l) + A1;
            return res;
        }
        public float GetVY(float i, float j)
        {
            if (i < 0 || j < 0)
                return float.NaN ;
            if (i >= x.Length || j >= y.Length)
                return float.NaN ;
            int k = (int)Math.Floor(i);
            int l = (int)Math.Floor(j);
            if (k >= x.Length - 1 || l >= y.Length - 1)
                return float.NaN;
            if (k < 0 || l < 0)
                return float.NaN;
            float A1 = (i - k) * (vy[k + 1, l] - vy[k, l]) + vy[k, l];
            float A2 = (i - k) * (vy[k + 1, l + 1] - vy[k, l + 1]) + vy[k, l + 1];
            float res = (A2 - A1) * (j - l) + A1;
            return res;
        }
        /// <summary>
        /// Inverse of IndexFromX, so any i outside [0, x.Length−1) gives NaN. With x = {0,2,5}, i =
        /// 1.333 maps back to 2 + 0.333·3 = 3.
        /// </summary>
        public float GetX(float i)
        {
            if (i < 0)
                return float.NaN;
            if (i >= x.Length)
                return float.NaN;
            if (i >= x.Length - 1)
                return float.NaN;
            int k = (int)Math.Floor(i);
            if (k < 0)
                return float.NaN;
            if (k >= x.Length)
                return float.NaN;
            if (k >= x.Length - 1)
                return float.NaN;
            float res = (i - k) * (x[k + 1] - x[k]) + x[k];
            return res;
        }
        public float GetY(float j)
        {

            if (j < 0)
                return float.NaN;
            if (j >= y.Length)
                return float.NaN;
            if (j >= y.Length - 1)
                return float.NaN;
            int l = (int)Math.Floor(j);
            if (l < 0)
                return float.NaN;
            if (l >= y.Length)
                return float.NaN;
            if (l >= y.Length - 1)
                return float.NaN;
            float res = (j - l) * (y[l + 1] - y[l]) + y[l];
            return res;
        }
        /// <summary>
        /// Start coordinates are in grid units. When dir is false, velocity is negated, so the line
        /// is traced against the flow.
        /// </summary>
        public void DrawLine(Graphics g, Rectangle rect, float x0, float y0, bool dir)
        {
            float A = x0;
            float B = y0;
            float Ai, Bi, v, vx1, vy1, Ax, Bx,ddx, ddy,yCross,xCross;
            float x1, y1;
            // Scaling maps coordinate 0, not x[0], to the rectangle's left or top edge, and the
            // last coordinate to its far edge.
            float xMax = x.Length > 0 ? x[x.Length - 1] : float.NaN;
            float yMax = y.Length > 0 ? y[y.Length - 1] : float.NaN;
            PointF pt1 = new PointF();
            PointF pt2 = new PointF();
            // The scale applies first and then the offset, so a point's y is drawn at Top + Bottom
            // − y. With Top 10 and Bottom 110, y = 10 lands at 110, which makes y grow upward.
            g.TranslateTransform(0,rect.Top + rect.Bottom);
            g.ScaleTransform(1 , -1);
            System.Collections.Generic.List<PointF> l = new System.Collections.Generic.List<PointF>();
            pt1.X  = A / xMax * rect.Width + rect.Left;
            pt1.Y  = B / yMax * rect.Height + rect.Top;
            l.Add(pt1);
            while (true)
            {
                Ai = IndexFromX(A);
                Bi = IndexFromY(B);
                if (float.IsNaN(Ai) || float.IsInfinity(Ai) || float.IsNaN(Bi) || float.IsInfinity(Bi))
                    break;
                vx1 = GetVX(Ai, Bi);
                vy1 = GetVY(Ai , Bi );
                if (!dir)
                {
                    vx1 = -vx1;
                    vy1 = -vy1;
                }
                if ((vx1 == 0 && vy1 == 0) || float.IsNaN(vx1) || float.IsInfinity(vx1) || float.IsNaN(vy1) || float.IsInfinity(vy1)) break;
                v = (float)Math.Sqrt(vx1 * vx1 + vy1 * vy1);
                ddx = vx1 / v;
                ddy = vy1 / v;
                // Aims one index further along each axis in the direction of travel. That is a
                // whole cell step, not the nearest grid line: from Ai = 1.3 moving right, the
                // target is 2.3.
                if (vx1 < 0)
                    Ax = Ai - 1F;
                else
                    Ax = Ai  + 1F;
                if (vy1 < 0)
                    Bx = Bi - 1F;
                else
                    Bx = Bi + 1F;
                // These are where the direction line meets the y target and the x target. A zero
                // ddy or ddx turns the corresponding result infinite or NaN.
                xCross = ddx / ddy * (GetY(Bx) - B) + A;
                yCross = ddy / ddx  * (GetX(Ax) - A) + B;
                // Takes whichever target is reached first. Starting at (0,0) heading (1,1) with an
                // x target of 2 and a y target of 1, xCross = 1 is not beyond 2, so the step ends
                // at (1,1).
                if (Math.Abs(xCross - A) > Math.Abs((GetX(Ax) - A)))
                {
                    x1 = GetX(Ax);
                    y1 = yCross;
                }
                else
                {
                    x1 = xCross;
                    y1 = GetY(Bx);
                }
                // A target index outside the grid makes GetX or GetY return NaN, which ends the
                // trace at the boundary.
                if (float.IsNaN(x1) || float.IsNaN(y1))
                    break;
                pt2.X = x1 / xMax * rect.Width + rect.Left;
                pt2.Y = y1 / yMax * rect.Height + rect.Top;
                A = x1;
                B = y1;
                l.Add(pt2);
                // The cap of 201 points stops closed or circulating flow from looping forever.
                if (l.Count > 200) break;
            }
            // Traces with fewer than four points are not drawn at all.
            if (l.Count >= 4)
            {
                Pen pen = new Pen(LineColor, LineWidth);
                g.DrawCurve(pen, l.ToArray());
                pen.Dispose();
            }
            // This clears every transform on g, including any the caller had set before the call.
            g.ResetTransform();
        }
        /// <summary>
        /// Measures Name wrapped to the width left after the sample line and gap, with a 20 pixel
        /// minimum so rows stay at least as tall as the line area.
        /// </summary>
        public float MeasureLegendaItemHeight(Graphics g,Rectangle rc)
        {
            rc.X += LegendaLineWidth + 5;
            rc.Width -= LegendaLineWidth + 5;
            Font f = BFV_Settings.Current.TextFont;
            float res = g.MeasureString(Name, f, rc.Width).Height;
            if (res < 20F)
                res = 20F;
            return res;
        }
        public void DrawLegendaItem(Graphics g, Rectangle rc)
        {
            // The sample line sits at the vertical centre, and the text is vertically centred
            // through the StringFormat.
            int y = rc.Top + rc.Height / 2;
            rc.X += LegendaLineWidth + 5;
            rc.Width -= LegendaLineWidth + 5;
			
			Pen p ;
            Brush b = new SolidBrush(BFV_Settings.Current.FontColor);
            Font f = BFV_Settings.Current.TextFont;
            System.Drawing.StringFormat s = new System.Drawing.StringFormat();
            s.LineAlignment = StringAlignment.Center;
			p = new Pen(LineColor);
			p.Width = LineWidth;
            g.DrawLine(p, rc.X - (LegendaLineWidth + 5), y, rc.X - 5,y );
            g.DrawString(Name, f, b, rc, s);
			p.Dispose();
            b.Dispose();
            s.Dispose();
        }

     }
}

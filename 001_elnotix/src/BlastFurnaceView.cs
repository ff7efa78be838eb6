/*
 * Draws a vertical section of a furnace onto a GDI+ Graphics: the wall outline from the geometry,
 * then the stored areas, diagram curves and visible flow-line fields, with the axes drawn last.
 * Every point passes through two steps. FromMathToImage fits the geometry into the given width and
 * height with margins, and FromImageToWnd applies the shared zoom factor and the window offsets.
 * The Inverse variants mirror X across the width to draw the right half. There are two math
 * frames: with from_furm false the origin is the bottom of the furnace axis; with it true the
 * origin is the hearth wall, h_furm below the hearth top, and X grows toward the axis. Conversions
 * read geom without a null check, so SetGeometry must come before any drawing; only Draw returns
 * early when geom is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace BlastFurnaceGraphics
{
    public class BlastFurnaceView
    {
        //смещение по абсциссе на готовом изображении от начала декартовой системы координат
        protected int x_interval;
        //смещение по оси ординат на готовом изображении, от начала декартовой системы координат
        protected int y_interval;
        //смещение эпюр при их просмотре в отдельном окне
        protected int x_pos;
        //смещение эпюр при их просмотре в отдельном окне
        protected int y_pos;
        //геометрия домны
        protected BlastFurnaceGeometry geom;

        //отображаемые области
        protected List<BF_Area> areas;

        //эпюры, которые могут быть выведены в качестве произвольного графика (как функция от координат точек графика)
        protected List<BF_Diagram> diagrams;

        //эпюры векторного поля, представленные в виде линий тока
        protected List<FlowLinesDiagram> flow_line_diagrams;

        //масштаб
        protected float factor;

        //=====================
        // конструкторы
        //=====================
        public BlastFurnaceView()
        {
            // The default margins are 20 px on each axis, the zoom starts at 1, and there is no
            // window offset, so the first Draw puts the image at the window's top-left corner.
            x_interval = 20;
            y_interval = 20; 
            factor = 1f;
            x_pos = 0;
            y_pos = 0;
            geom = null;

            // The three lists start empty, so a Draw with only a geometry set paints just the
            // walls and the axes.
            areas = new List<BF_Area>();

            diagrams = new List<BF_Diagram>();

            flow_line_diagrams = new List<FlowLinesDiagram>();
        }

        //=====================
        // методы
        //=====================

        //инициализация реального размера домны (геометрию)
        public void SetGeometry(BlastFurnaceGeometry g)
        {

            // Every conversion and extrapolation reads geom when it runs, so setting a new
            // geometry changes the next Draw without any other call.
            geom = g;
        }

        //вернуть реальный размер домны (геометрию)
        public BlastFurnaceGeometry GetGeometry()
        {
            return geom;
        }

        //перевод из математической системы координат в координаты картинки (на экране пиксели)
        //с учетом отступа по вертикали и с учетом уменьшения по горизонтали (т.к. в математической системе точки горна показываются с отступом)
        protected PointF FromMathToImage(PointF pt, float wi, float hi, bool from_furm)
        {
            PointF tmp_pt = new PointF();
            
            // In the frame with from_furm false, X = 0 is the furnace axis and maps to the middle
            // of the full width wi.
            float xc = wi / 2;

            // The image height is first derived from the width so one unit has the same pixel size
            // on both axes, e.g. height 30, D_Rasp 10, wi 220, margins 20: himg = 30*200/10 + 20 =
            // 620.
            float himg = (float)geom.GetHeight() * (wi - x_interval) / (float)geom.D_Rasp + y_interval;
            float wimg = wi;

            //расширить холст по вертикали
            if (himg > hi)
            {
                // When that height does not fit (e.g. hi = 320), the height is clamped and the
                // width is recomputed from it instead: wimg = 10*300/30 + 20 = 120, which gives 10
                // px per unit on both axes, so the aspect ratio is kept.
                himg = hi;
                wimg = (float)geom.D_Rasp * (hi - y_interval) / (float)geom.GetHeight() + x_interval;
            }

            // Places math Y = 0 at height H_Hearth - h_furm above the image bottom, so that in the
            // from_furm frame Y = h_furm lands on the hearth top.
            float y_z = (float)(-(geom.H_Hearth - geom.h_furm) / (geom.GetHeight()) * (himg - y_interval ) + himg - 0.5 * y_interval); //сместить видимую точку 0,0 по делению, соответствующему горну

            // The image bottom in the axis frame is half a margin above himg; with himg 620 and
            // margin 20, Y = 0 maps to 610 and Y = height maps to 10.
            float y_z2 = himg - 0.5f * y_interval;

            if (from_furm)
            {
                // rz is half the hearth diameter in pixels; subtracting it moves X = 0 from the
                // axis to the left hearth wall, so from_furm X is a distance from that wall.
                float rz = 0.5f * (float)geom.D_Hearth * (wimg - x_interval) / (float)geom.D_Rasp;
                tmp_pt.X = pt.X * (wimg - x_interval) / (float)geom.D_Rasp + xc - rz;
                tmp_pt.Y = -pt.Y / (float)geom.GetHeight() * (himg - y_interval) + y_z; //отступ по дисплею на смешение физической оси
            }
            else
            {
                // Example with wimg 220, D_Rasp 10, xc 110: X = 5 gives 5*200/10 + 110 = 210.
                tmp_pt.X = pt.X * (wimg - x_interval) / (float)geom.D_Rasp + xc;
                tmp_pt.Y = -pt.Y / (float)geom.GetHeight() * (himg - y_interval) + y_z2;
            }

            return tmp_pt;
        }

        //перевод из математической системы координат в координаты картинки (на экране пиксели)
        //с отражением по горизонтали
        protected PointF FromMathToImageInverse(PointF pt, float wi, float hi, bool from_furm)
        {
            PointF tmp_pt;
            tmp_pt = FromMathToImage(pt, wi, hi, from_furm);
            // Mirrors X about the full width wi, giving the right half of the section from
            // left-half coordinates; Y is unchanged.
            tmp_pt.X = wi - tmp_pt.X;
            return tmp_pt;
        }

        //перевод из координат картинки координаты окна
        protected PointF FromImageToWnd(PointF pt)
        {
            PointF tmp_pt = new PointF();
            // Zoom is applied first and the window offset is added after it, so X and Y shift the
            // scaled image in unscaled window pixels.
            tmp_pt.X = x_pos + pt.X * factor;
            tmp_pt.Y = y_pos + pt.Y * factor;
            return tmp_pt;
        }

        //перевод из математической системы координат в координаты окна
        protected PointF FromMathToWnd(PointF pt, float wi, float hi, bool from_furm)
        {
            // The same conversion as FromMathToImage, followed by zoom and offset; every on-screen
            // point of the left half is built this way.
            return FromImageToWnd(FromMathToImage(pt, wi, hi, from_furm));
        }

        //перевод из математической системы координат в координаты окна
        //с отражением по вертикали
        protected PointF FromMathToWndInverse(PointF pt, float wi, float hi, bool from_furm)
        {
            // The right-half counterpart: it mirrors in image space first and then applies zoom
            // and offset, so both halves share one scroll position.
            return FromImageToWnd(FromMathToImageInverse(pt, wi, hi, from_furm));
        }

        //перевод размера из окна в размер соответствующий размерам получающейся картинки
        protected float ImageSize(float wnd_sz)
        {
            // Scales a length by the current factor; no offset is added because this is a size,
            // not a position.
            return (wnd_sz * factor);
        }

        /// <summary>
        /// Fits a parabola through the first three points and returns where it meets the inclined
        /// shaft wall. If there are fewer than three points, or the first two share an X, it
        /// returns the default (0,0).
        /// </summary>
        protected PointF GetExtrapolationPointOnShaft(PointF[] pts)
        {
            PointF pt = new PointF();

            if (pts.Length >= 3)
            {
                float xc, yc;

                xc = pts[0].X;
                yc = pts[0].Y;

                float xk, yk;

                xk = pts[1].X;
                yk = pts[1].Y;

                // An equal X for the first two points would make the divisor of b zero, so the fit
                // is skipped.
                if (xk != xc)
                {
                    float xl, yl;

                    xl = pts[2].X;
                    yl = pts[2].Y;

                    //a* (xc*xc) + b * xc + c = yc;
                    //a* (xk*xk) + b * xk + c = yk;
                    //a* (xl*xl) + b * xl + c = yl;

                    float a = ((yl - yc) * (xk - xc) - (yk - yc) * (xl - xc)) / ((xl - xc) * (xc * xc - xk * xk) - (xk - xc) * (xc * xc - xl * xl));
                    // Solves the three equations above: a comes from eliminating b and c, b then
                    // follows from the first two equations, and c from the first.
                    float b = (yk - yc + a * (xc * xc - xk * xk)) / (xk - xc);
                    float c = yc - b * xc - a * (xc * xc);

                    // The shaft wall slope in the from_furm frame. X grows toward the axis and the
                    // shaft narrows upward, so the slope is H_Shaft over the half-width step from
                    // D_Rasp to D_Kolosh.
                    float tan = (float)(geom.H_Shaft) / (0.5f * (float)(geom.D_Rasp - geom.D_Kolosh));

                    // The intercept is chosen so the wall line passes through the top corner of
                    // the raspar wall, at X = 0.5*(D_Hearth - D_Rasp) and Y = H_Zapl + h_furm +
                    // H_Rasp.
                    float y0 = (float)(geom.H_Zapl + geom.h_furm + geom.H_Rasp) - tan  * (0.5f * (float)(geom.D_Hearth - geom.D_Rasp));

                    float d = (b - tan) * (b - tan) - 4 * a * (c - y0);

                    // A negative discriminant means the parabola misses the line; clamping it to
                    // zero uses the point where the two come closest in the quadratic, so a point
                    // is still returned.
                    if (d < 0)
                        d = 0;

                    //a*x*x + b* x + c - y = 0;
                    //y = tan * x + y0;
                    //a*x*x + (b - tan) * x + c -y0 = 0;

                    float x1;

                    // A near-zero a means the fit is almost a straight line, and the quadratic
                    // formula would divide by almost zero, so the linear equation is solved
                    // instead.
                    if (Math.Abs(a) < 0.001)
                        x1 = (y0 - c) / (b-tan);
                    else
                        x1 = (tan - b - (float)(Math.Sqrt(d))) / (2 * a);

                    pt = new PointF(x1, tan * x1 + y0);
                }
            }

            return pt;
        }

        //расчет точки, которая должна быть использована для замыкания с него серии точек, отображающих эпюру с распара и горна 
        protected PointF GetExtrapolationPointOnRaspar(PointF[] pts)
        {
            // Returns the fitted parabola's value on the vertical raspar wall, with the same
            // three-point fit and the same (0,0) result for short or degenerate input as the shaft
            // version.
            PointF pt = new PointF();

            if (pts.Length >= 3)
            {
                float xc, yc;
                xc = pts[0].X;
                yc = pts[0].Y;
                float xk, yk; //координаты ближайшей точки к оси
                xk = pts[1].X;
                yk = pts[1].Y;

                if (xk != xc)
                {

                    float xl, yl; //координаты крайней точки
                    xl = pts[2].X;
                    yl = pts[2].Y;

                    //a* (xc*xc) + b * xc + c = yc;
                    //a* (xk*xk) + b * xk + c = yk;
                    //a* (xl*xl) + b * xl + c = yl;

                    float a = ((yl - yc) * (xk - xc) - (yk - yc) * (xl - xc)) / ((xl - xc) * (xc * xc - xk * xk) - (xk - xc) * (xc * xc - xl * xl));
                    float b = (yk - yc + a * (xc * xc - xk * xk)) / (xk - xc);
                    float c = yc - b * xc - a * (xc * xc);

                    float x1, y1;

                    
                    // In the from_furm frame the raspar wall is at 0.5*(D_Hearth - D_Rasp), which
                    // is negative when the raspar is wider than the hearth, e.g. -1 for D_Hearth 8
                    // and D_Rasp 10.
                    x1 = 0.5f * (float)(geom.D_Hearth - geom.D_Rasp);
                    y1 = c + b * x1 + a * (float)(Math.Pow(x1, 2));
                    
                    pt = new PointF(x1, y1);
                }
            }

            return pt;
        }

        //расчет точки, которая должна быть использована для замыкания с него серии точек, отображающих эпюру с распара и горна 
        protected PointF GetExtrapolationPointOnBorder(PointF[] pts)
        {
            // Finds where the fitted curve of the first three points meets the furnace wall,
            // trying the sloped segment above the hearth first and then the raspar and shaft.
            PointF pt = new PointF();

            if (pts.Length >= 3)
            {
                float xc, yc;
                xc = pts[0].X;
                yc = pts[0].Y;
                float xk, yk; //координаты ближайшей точки к оси
                xk = pts[1].X;
                yk = pts[1].Y;

                if (xk != xc)
                {

                    float xl, yl; //координаты крайней точки
                    xl = pts[2].X;
                    yl = pts[2].Y;

                    //a* (xc*xc) + b * xc + c = yc;
                    //a* (xk*xk) + b * xk + c = yk;
                    //a* (xl*xl) + b * xl + c = yl;

                    float a = ((yl - yc) * (xk - xc) - (yk - yc) * (xl - xc)) / ((xl - xc) * (xc * xc - xk * xk) - (xk - xc) * (xc * xc - xl * xl));
                    float b = (yk - yc + a * (xc * xc - xk * xk)) / (xk - xc);
                    float c = yc - b * xc - a * (xc * xc);

                    // This segment runs from the hearth top corner (0, h_furm) to the raspar
                    // bottom corner; with D_Hearth 8, D_Rasp 10 and H_Zapl 3 the slope is 3/(-1) =
                    // -3.
                    float tan = (float)(geom.H_Zapl) / (0.5f * (float)(geom.D_Hearth - geom.D_Rasp));

                    float yc1 = (float)(geom.h_furm);

                    float d = (b - tan) * (b - tan) - 4 * a * (c - yc1);

                    if (d < 0)
                        d = 0;

                    float x1;

                    if (Math.Abs(a) < 0.001)
                        x1 = (yc1 - c) / (b - tan);
                    else
                        x1 = (tan - b + (float)(Math.Sqrt(d))) / (2 * a);

                    // Unlike the shaft version, this takes the root with plus the square root of
                    // the discriminant.
                    pt = new PointF(x1, tan * x1 + yc1);

                    // If the crossing lies above the top of this segment, the raspar wall is used
                    // instead; if that value lies above the raspar top, the shaft crossing
                    // replaces it. The checks run in this order, so the result always comes from
                    // the lowest wall part that still contains it.
                    if (pt.Y > (float)(geom.H_Zapl + geom.h_furm))
                    {
                        //получить точку расчетом продолжения на распаре
                        pt = GetExtrapolationPointOnRaspar(pts);
                    }

                    //получить точку расчетом продолжения на шахте
                    if (pt.Y > (float)(geom.H_Zapl + geom.H_Rasp + geom.h_furm))
                        pt = GetExtrapolationPointOnShaft(pts);

                    
                }
            }

            return pt;
        }

        /// <summary>
        /// Uses the last three points, which are nearest the axis, and evaluates their parabola at
        /// X = D_Hearth/2, the axis in the from_furm frame. Short or degenerate input gives (0,0).
        /// </summary>
        protected PointF GetExtrapolationPointOnAxis(PointF[] pts)
        {
            int pts_count = pts.Length;

            PointF pt = new PointF();

            if (pts.Length >= 3)
            {
                float xc, yc;

                xc = pts[pts_count - 1].X;
                yc = pts[pts_count - 1].Y;

                float xk, yk;

                xk = pts[pts_count - 2].X;
                yk = pts[pts_count - 2].Y;

                if (xk != xc)
                {
                    float xl, yl;

                    xl = pts[pts_count - 3].X;
                    yl = pts[pts_count - 3].Y;

                    //a* (xc*xc) + b * xc + c = yc;
                    //a* (xk*xk) + b * xk + c = yk;
                    //a* (xl*xl) + b * xl + c = yl;

                    float a = ((yl - yc) * (xk - xc) - (yk - yc) * (xl - xc)) / ((xl - xc) * (xc * xc - xk * xk) - (xk - xc) * (xc * xc-xl * xl));
                    float b = (yk - yc + a * (xc * xc - xk * xk)) / (xk - xc);
                    float c = yc - b * xc - a * (xc * xc);

                    // Example: with a = 0, b = 1, c = 2 and D_Hearth 8, the point is (4, 6).
                    float yli = c + b * 0.5f * (float)geom.D_Hearth + a * (float)Math.Pow((0.5 * geom.D_Hearth), 2);

                    pt = new PointF(0.5f * (float)geom.D_Hearth, yli);
                }
            }

            return pt;
        }


        //=====================
        // методы отображения
        //=====================

        //вывести область
        public void DrawArea(Graphics g, float wi, float hi, BF_Area ar)
        {
            int i;

            // The lower and upper boundaries are indexed together below, so the loops expect both
            // arrays to have the same length.
            PointF[] down_pts = ar.GetLowerPoints();
            PointF[] upper_pts = ar.GetTopPoints();

            i = down_pts.Length;

            // For a closed area, each boundary gets an axis point appended and a wall point
            // prepended, so the shape reaches from the wall to the axis.
            if (ar.MustBeClosed)
            {
                if (down_pts.Length >= 3)
                {
                    PointF[] tmp = new PointF[down_pts.Length + 1];
                    down_pts.CopyTo(tmp, 0);

                    // The axis point is computed before the wall point is added, so it is fitted
                    // to the original last three points.
                    tmp[i] = GetExtrapolationPointOnAxis(down_pts);

                    down_pts = tmp;

                    tmp = new PointF[down_pts.Length + 1];
                    down_pts.CopyTo(tmp, 1);

                    // The wall point is fitted to the first three points of the array that already
                    // has the axis point appended; for three or more original points these are
                    // still original points.
                    tmp[0] = GetExtrapolationPointOnBorder(down_pts);

                    down_pts = tmp;
                }

                i = upper_pts.Length;

                if (upper_pts.Length >= 3)
                {
                    PointF[] tmp = new PointF[upper_pts.Length + 1];
                    upper_pts.CopyTo(tmp, 0);

                    tmp[i] = GetExtrapolationPointOnAxis(upper_pts);

                    upper_pts = tmp;

                    tmp = new PointF[upper_pts.Length + 1];
                    upper_pts.CopyTo(tmp, 1);

                    tmp[0] = GetExtrapolationPointOnBorder(upper_pts);

                    upper_pts = tmp;
                }
            }



            // The length after extension decides how many points are converted; with no lower
            // points nothing is drawn.
            i = down_pts.Length;

            if (i <= 0)
                return;

            PointF[] upper_rev = new PointF[i];

            PointF[] p1 = new PointF[i];
            PointF[] p2 = new PointF[i];

            Pen p_pen;
            p_pen = new Pen(ar.FillColor);
            p_pen.Width = 3;

            GraphicsPath p;
            Brush B;

            // Left and symmetric areas are drawn with the direct conversion in the from_furm
            // frame; right and symmetric ones are drawn again below with the mirrored conversion.
            if (ar.Position == BF_AreaPosition.LEFT || (ar.Position == BF_AreaPosition.SYMMETRIC))
            {
                for (i = 0; i < down_pts.Length; i++)
                {
                    p1[i] = FromMathToWnd(down_pts[i], wi, hi, true);
                    p2[i] = FromMathToWnd(upper_pts[i], wi, hi, true);
                }

                for (i = 0; i < down_pts.Length; i++)
                {
                    // Reverses the upper boundary so that the path runs from the axis end of the
                    // upper curve to the wall end, then across to the lower curve, then back out
                    // to the axis.
                    upper_rev[i] = p2[(down_pts.Length - 1) - i];
                }

                p = new GraphicsPath();
                p.AddCurve(upper_rev);
                p.AddLine(p2[0], p1[0]);
                p.AddCurve(p1);
                // Closing joins the last lower point to the first reversed upper point at the
                // axis. A symmetric area drawn as an outline stays open there, so no line is drawn
                // along the axis between its two halves.
                if ((ar.Style == BF_AreaStyle.FILLED) || (ar.Position != BF_AreaPosition.SYMMETRIC)) p.CloseFigure();

                B = new SolidBrush(ar.FillColor); 
                switch (ar.Style)
                {
                    case BF_AreaStyle.FILLED:
                        g.FillPath(B, p);
                        break;
                    case BF_AreaStyle.DOT_LINE:
                        p_pen.DashStyle = DashStyle.Dot;
                        g.DrawPath(p_pen, p);
                        break;
                    case BF_AreaStyle.LINE:
                        p_pen.DashStyle = DashStyle.Solid;
                        g.DrawPath(p_pen, p);
                        break;
                }


                B.Dispose();
                p.Dispose();
            }

            if ((ar.Position == BF_AreaPosition.RIGHT) || (ar.Position == BF_AreaPosition.SYMMETRIC))
            {
                for (i = 0; i < down_pts.Length; i++)
                {
                    // Mirrored copy of the same path; p1, p2 and upper_rev are reused because they
                    // have the same length.
                    p1[i] = FromMathToWndInverse(down_pts[i], wi, hi, true);
                    p2[i] = FromMathToWndInverse(upper_pts[i], wi, hi, true);
                }

                for (i = 0; i < down_pts.Length; i++)
                {
                    upper_rev[i] = p2[(down_pts.Length - 1) - i];
                }

                p = new GraphicsPath();
                p.AddCurve(upper_rev);
                p.AddLine(p2[0], p1[0]);
                p.AddCurve(p1);
                if ((ar.Style == BF_AreaStyle.FILLED) || (ar.Position != BF_AreaPosition.SYMMETRIC)) p.CloseFigure();

                B = new SolidBrush(ar.FillColor);

                switch (ar.Style)
                {
                    case BF_AreaStyle.FILLED:
                        g.FillPath(B, p);
                        break;
                    case BF_AreaStyle.DOT_LINE:
                        p_pen.DashStyle = DashStyle.Dot;
                        g.DrawPath(p_pen, p);
                        break;
                    case BF_AreaStyle.LINE:
                        p_pen.DashStyle = DashStyle.Solid;
                        g.DrawPath(p_pen, p);
                        break;
                }

                B.Dispose();
                p.Dispose();
            } 
            p_pen.Dispose();
        }

        //вывести эпюру без интерполяции, соединяя точки прямыми линиями
        public void DrawDiagram(Graphics g, float wi, float hi, BF_Diagram d)
        {
            if (d == null)
                return;

            // At least two points are needed for a curve.
            if (d.Points.Count < 2)
                return;

            PointF[] pt;
            PointF p;

            pt = new PointF[d.Points.Count];

            int i;
            float hgt;

            // Symmetric diagrams match both switches and are drawn twice, mirrored first and then
            // direct; pt is overwritten between the two.
            switch (d.position)
            {
                case BF_AreaPosition.RIGHT:
                case BF_AreaPosition.SYMMETRIC:
                    {
                        for (i = 0; i < d.Points.Count; i++)
                        {
                            float x = d.Points[i].X;
                            float y;

                            hgt = d.h - d.h0;

                            // Maps values between MinValue and MaxValue linearly onto heights from
                            // h0 to h, e.g. Min 0, Max 10, h0 2, h 6 and value 5 give 0.5*4 + 2 =
                            // 4; X is used as given in the from_furm frame.
                            y = (d.Points[i].Y - d.MinValue) / (d.MaxValue - d.MinValue) * hgt + d.h0;

                            p = new PointF(x, y);

                            p = FromMathToWndInverse(p, wi, hi, true);

                            pt[i] = p;
                        }

                        Pen d_pen;

                        d_pen = new Pen(d.LineColor);
                        d_pen.Width = d.LineWidth;
                        d_pen.DashStyle = d.Style;
                        // DrawCurve draws a cardinal spline through the points, so the line is
                        // smoothed between them.
                        g.DrawCurve(d_pen, pt);
                        d_pen.Dispose();
                    }

                    break;

            }

            switch (d.position)
            {
                case BF_AreaPosition.LEFT:
                case BF_AreaPosition.SYMMETRIC:
                    {
                        for (i = 0; i < d.Points.Count; i++)
                        {
                            float x = d.Points[i].X;
                            float yy;

                            hgt = d.h - d.h0;

                            yy = (d.Points[i].Y - d.MinValue) / (d.MaxValue - d.MinValue) * hgt + d.h0;

                            p = new PointF(x, yy);

                            p = FromMathToWnd(p, wi, hi, true);

                            pt[i] = p;
                        }

                        Pen d_pen;

                        d_pen = new Pen(d.LineColor);
                        d_pen.Width = d.LineWidth;
                        d_pen.DashStyle = d.Style;
                        g.DrawCurve(d_pen, pt);
                        d_pen.Dispose();
                    }

                    break;

            }
        }

        //вывести линии тока дискретного векторного графика
        public void DrawFlowLine(FlowLinesDiagram dg, Graphics g, float wi, float hi, float x0, float y0, bool dir)
        {
            // Traces one streamline from (x0, y0) in the axis frame, moving from one grid line to
            // the next along the local vector until the field ends or 201 points are collected,
            // and draws it with its mirror image.
            float xa, ya, x_new, y_new, a, b, nrm, vx, vy, pvx, pvy, ix, iy;

            PointF pt = new PointF(), pt1 = new PointF(), pt_im;
            List<PointF> points = new List<PointF>(), points_im = new List<PointF>();
            
            xa = x0;
            ya = y0;

            pt.X = xa;
            pt.Y = ya;

            // Each traced point is stored twice, direct and mirrored, so the left and right halves
            // stay symmetric.
            pt_im = FromMathToWndInverse(pt, wi, hi, false);

            points_im.Add(pt_im);

            pt = FromMathToWnd(pt, wi, hi, false);

            points.Add(pt);

            while (true)
            {
                // The grid index of the current position selects the vector; a NaN or infinite
                // index ends the trace.
                ix = dg.IndexFromX(xa);
                iy = dg.IndexFromY(ya);

                if (Single.IsNaN(ix) || Single.IsInfinity(ix) || Single.IsNaN(iy) || Single.IsInfinity(iy))
                    break;

                vx = dg.GetVX(ix, iy);
                vy = dg.GetVY(ix, iy);

                // With dir false the line is followed against the field direction.
                if (!dir)
                {
                    vx = -vx;
                    vy = -vy;
                }

                // A zero vector would give a zero norm and a division by zero below, so the trace
                // stops there.
                if ((vx == 0 && vy == 0) || (Single.IsNaN(vx) || Single.IsInfinity(vx) || Single.IsNaN(vy) || Single.IsInfinity(vy)))
                    break;

                nrm = (float)Math.Sqrt(vx * vx + vy * vy);

                a = vx / nrm;
                b = vy / nrm;

                // pvx and pvy are the neighbouring grid indices in the direction of motion, i.e.
                // the next vertical and horizontal grid lines that the ray can reach.
                if (vx < 0)
                    pvx = ix - 1;
                else
                    pvx = ix + 1;

                if (vy < 0)
                    pvy = iy - 1;
                else
                    pvy = iy + 1;

                // x_cross is where the ray meets the next horizontal grid line and y_cross where
                // it meets the next vertical one. When b is 0, x_cross becomes infinite, so the
                // vertical line is chosen below.
                float x_cross = a / b * (dg.GetY(pvy) - ya) + xa;
                float y_cross = b / a * (dg.GetX(pvx) - xa) + ya;

                if (Math.Abs(x_cross - xa) > Math.Abs(dg.GetX(pvx) - xa))
                {
                    x_new = dg.GetX(pvx);
                    y_new = y_cross;
                }
                else
                {
                    x_new = x_cross;
                    y_new = dg.GetY(pvy);
                }

                if (Single.IsNaN(x_new) || Single.IsNaN(y_new) || Single.IsInfinity(x_new) || Single.IsInfinity(y_new))
                    break;

                pt1.X = x_new;
                pt1.Y = y_new;

                pt_im = FromMathToWndInverse(pt1, wi, hi, false);

                points_im.Add(pt_im);

                pt1 = FromMathToWnd(pt1, wi, hi, false);

                points.Add(pt1);
                // The count is checked after each addition, so a line has at most 201 points.
                if (points.Count > 200) break;
                xa = x_new;
                ya = y_new;
            }

            // Shorter traces are skipped entirely, so fields with very short lines leave gaps.
            if (points.Count >= 4)
           {
               Pen pen = new Pen(dg.LineColor, dg.LineWidth);
               g.DrawCurve(pen, points.ToArray());

               
               g.DrawCurve(pen, points_im.ToArray());
               pen.Dispose();
           }
        }

        //вывести векторное поле, представленное в виде линий тока
        public void DrawFlowLinesDiagram(Graphics g, float wi, float hi, FlowLinesDiagram dg)
        {
            // Seeds streamlines across the top grid row (second-to-last index) from X = 0.25 to
            // D_Kolosh/2, spacing them more densely where the vertical component is larger.
            if (dg == null)
                return;

            //A - максимальное значение вертикальных проекций векторов на оси, проходящей на расстоянии D_kol/2 от оси печи
            //B - минимальное значение вертикальных проекций векторов на оси, проходящей на расстоянии D_kol/2 от оси печи
            float A = Single.MinValue; 
            float B = Single.MaxValue;
            float y;

            //расстояния линий тока в плоскости колошника
            float min;
            float max;
            // Gaps between seeds range from R_MIN, where the vertical component is largest, to
            // R_MAX, where it is smallest.
            float R_MIN = 0.14f;
            float R_MAX = 0.7f;
            float k;

            // The first pass samples every 0.2 to find the largest (A) and smallest (B) finite
            // vertical component along the seed row.
            float x = 0.25f;
            for (; x < geom.D_Kolosh / 2; x += 0.2f)
            {
                y = dg.GetVY(dg.IndexFromX(x), dg.y.Length - 2);
                if (!Single.IsInfinity(y) && !Single.IsNaN(y))
                {
                    if (y > A) A = y;
                    if (y < B) B = y;
                }
            }

            max = A - B;

            x = 0.25f;
            // do-while: at least one seed is tried even when D_Kolosh/2 is below 0.25.
            do
            {
                y = dg.GetVY(dg.IndexFromX(x), dg.y.Length - 2);

                if (Single.IsInfinity(y))
                    break;

                if (Single.IsNaN(y))
                    return;

                // Linear in the vertical component: with B 1, A 3 and y 2, k = -0.5*0.56 + 0.7 =
                // 0.42.
                k = -((y - B) / (max)) * (R_MAX - R_MIN) + R_MAX;

                // A zero range gives NaN here, so the minimum gap is used; values above A also
                // fall back to R_MIN.
                if (k < R_MIN || Single.IsNaN(k) || Single.IsInfinity(k))
                    k = R_MIN;

                // Each line is traced against the field (dir false), starting from the top row.
                DrawFlowLine(dg, g, wi, hi, x, dg.GetY(dg.y.Length - 2), false);

                x += k;
            } while (x < geom.D_Kolosh / 2);
        }

        //вывести печь на Graph
        public void Draw(Graphics g, Rectangle rect)
        {
            // Without a geometry nothing is drawn, not even the background.
            if (geom == null) return;

            float wi = rect.Width;
            float hi = rect.Height;

            Rectangle r;
            r = new Rectangle();

            PointF s, k;
            s = new PointF();
            k = new PointF();

            Pen wall = new Pen(BFV_Settings.Current._LineColor);
            wall.Width = BFV_Settings.Current._LineWidth;

            // The white background covers the whole image scaled by the factor, the same size that
            // GetImageWidth and GetImageHeight report, shifted by the window offset.
            s = new PointF(0, 0);
            s = FromImageToWnd(s);

            k = new PointF(wi, hi);
            k = FromImageToWnd(k);

            r = Rectangle.FromLTRB((int)s.X, (int)s.Y, (int)k.X, (int)k.Y);
            g.FillRectangle(Brushes.White, r);


            // The walls use the axis frame (from_furm false). Screen Y grows downward, so the
            // point with the larger math Y supplies the rectangle's top.
            s = FromMathToWnd(new PointF((float)geom.D_Kolosh / 2, (float)geom.GetHeight()), wi, hi, false);
            k = FromMathToWnd(new PointF((float)-geom.D_Kolosh / 2, (float)(geom.GetHeight() - geom.H_Kolosh)), wi, hi, false);
            r = Rectangle.FromLTRB((int)k.X, (int)s.Y, (int)s.X, (int)k.Y); //колошник
            g.DrawRectangle(wall, r);

            // The sloped shaft walls join the bottom corners of the D_Kolosh rectangle to the top
            // corners of the raspar at height H_Hearth + H_Zapl + H_Rasp.
            s = FromMathToWnd(new PointF((float)geom.D_Kolosh / 2, (float)(geom.GetHeight() - geom.H_Kolosh)), wi, hi, false);
            k = new PointF((float)geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl + geom.H_Rasp));
            k = FromMathToWnd(k, wi, hi, false);
            g.DrawLine(wall, s, k);

            s = FromMathToWnd(new PointF((float)-geom.D_Kolosh / 2, (float)(geom.GetHeight() - geom.H_Kolosh)), wi, hi, false);
            k = new PointF((float)-geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl + geom.H_Rasp));
            k = FromMathToWnd(k, wi, hi, false);
            g.DrawLine(wall, s, k);

            s = FromMathToWnd(new PointF((float)geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl + geom.H_Rasp)), wi, hi, false);
            k = FromMathToWnd(new PointF((float)-geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl)), wi, hi, false);
            r = Rectangle.FromLTRB((int)k.X, (int)s.Y, (int)s.X, (int)k.Y); //распар
            g.DrawRectangle(wall, r);

            s = FromMathToWnd(new PointF((float)-geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl)), wi, hi, false);
            // These lines join the raspar bottom corners to the hearth top corners at H_Hearth;
            // the hearth rectangle below spans from 0 to H_Hearth.
            k = FromMathToWnd(new PointF((float)-geom.D_Hearth / 2, (float)geom.H_Hearth), wi, hi, false);
            g.DrawLine(wall, s, k);

            s = FromMathToWnd(new PointF((float)geom.D_Rasp / 2, (float)(geom.H_Hearth + geom.H_Zapl)), wi, hi, false);
            k = FromMathToWnd(new PointF((float)geom.D_Hearth / 2, (float)geom.H_Hearth), wi, hi, false);
            g.DrawLine(wall, s, k);

            s = FromMathToWnd(new PointF((float)geom.D_Hearth / 2, (float)geom.H_Hearth), wi, hi, false);
            k = FromMathToWnd(new PointF((float)-geom.D_Hearth / 2, 0), wi, hi, false);
            r = Rectangle.FromLTRB((int)k.X, (int)s.Y, (int)s.X, (int)k.Y); //горн
            g.DrawRectangle(wall, r);


            // Drawing order sets layering: areas over walls, diagrams over areas, visible flow
            // lines over diagrams, and the axes last on top of everything.
            for (int i = 0; i < areas.Count; i++)
            {
                DrawArea(g, wi, hi, areas[i]);
            }


            for (int j = 0; j < diagrams.Count; j++)
            {
                DrawDiagram(g, wi, hi, diagrams[j]);
            }


            for (int n = 0; n < flow_line_diagrams.Count; n++)
            {
                if(flow_line_diagrams[n].visible)
                  DrawFlowLinesDiagram(g, wi, hi, flow_line_diagrams[n]);
            }

            wall.Dispose();

            Pen axis = new Pen(BFV_Settings.Current.AxisColor);
            axis.DashStyle = DashStyle.DashDot;

            axis.Width = BFV_Settings.Current.AxisWidth;
            axis.DashOffset += 20;

            // The vertical axis runs from the bottom of the axis to the full height.
            s = new PointF(0, 0);
            k = new PointF(0, (float)geom.GetHeight());

            s = FromMathToWnd(s, wi, hi, false);
            k = FromMathToWnd(k, wi, hi, false);

            g.DrawLine(axis, s, k);

            if (BFV_Settings.Current.fDrawXAxis)
            {
                s = new PointF(0, 0);
                k = new PointF(0, 0);

                // The optional horizontal axis joins the left hearth wall at the from_furm origin
                // to its mirror, giving a line across the hearth h_furm below its top.
                s = FromMathToWnd(s, wi, hi, true);
                k = FromMathToWndInverse(k, wi, hi, true);

                g.DrawLine(axis, s, k);
            }

            axis.Dispose();
        }

        //вывести печь с координатами 0,0
        public void DrawWithNoPosition(Graphics g, Rectangle rect)
        {
            // Offsets are zeroed only for this call and restored afterwards, so drawing into
            // another target does not change the on-screen scroll position.
            int oldxpos, oldypos;
            oldxpos = x_pos;
            oldypos = y_pos;
            x_pos = 0;
            y_pos = 0;
            Draw(g, rect);
            x_pos = oldxpos;
            y_pos = oldypos;
        }

        //Приближить вывод
        public void ScaleUp(float d)
        {
            // ScaleUp and ScaleDown keep the factor within 0.2 to 20; assigning Scale directly
            // skips this clamp.
            factor += d;
            if (factor <= 0.2f) factor = 0.2f;
            if (factor > 20.0f) factor = 20.0f;
        }

        //Отдалить вывод
        public void ScaleDown(float d)
        {
            factor -= d;
            if (factor <= 0.2f) factor = 0.2f;
            if (factor > 20.0f) factor = 20.0f;
        }

        //размеры полотна при увеличении отображения
        public float GetImageWidth(Rectangle rect)
        {
            // Scaled canvas size; it matches the area that Draw paints white when the offsets are
            // zero.
            return rect.Width * factor;
        }

        //размеры полотна при увеличении отображения
        public float GetImageHeight(Rectangle rect)
        {
            return rect.Height * factor;
        }


        //=====================
        // свойства
        //=====================
        public int X
        {
            // Window offset in pixels, added after scaling by FromImageToWnd.
            set { x_pos = value; }
            get { return x_pos; }
        }

        public int Y
        {
            set { y_pos = value; }
            get { return y_pos; }
        }

        public float Scale
        {
            set { factor = value; }
            get { return factor; }
        }

        /// <summary>
        /// The setters replace the whole list that Draw iterates over, so callers can also share
        /// and change a list they already hold.
        /// </summary>
        public List<BF_Area> Areas
        {
            set { areas = value; }
            get { return areas; }
        }

        public List<BF_Diagram> Diagrams
        {
            set { diagrams = value; }
            get { return diagrams; }
        }

        public List<FlowLinesDiagram> FlowLineDiagrams
        {
            set { flow_line_diagrams = value; }
            get { return flow_line_diagrams; }
        }
    }
}

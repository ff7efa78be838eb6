/*
 * Draws legend entries for the linked control's areas, then its diagrams, then its flow-line
 * diagrams. Entries are stacked top-down in columns inside the given rectangle. Each entry gets
 * its measured height plus 8 px and a white box before drawing itself. When the next entry of the
 * same height would pass the bottom, the following one starts a new column to the right.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BlastFurnaceGraphics
{
    public class Legenda
    {
        /// <summary>
        /// Сслыка на родительский контрол для получения списка легенд
        /// </summary>
        public BlastFurnaceControl linked_control;

        public void Draw(Graphics g, Rectangle rect)
        {
            if (linked_control == null)
                return;

            Rectangle r = new Rectangle();

            int height = 0;
            int width = 160;
            // Column width is at most 160; for a rectangle 100 px wide, 160 > 98, so the width
            // becomes 97.
            if (width > rect.Width - 2)
                width = rect.Width  - 3;

            r.X = rect.X+2;
            r.Y = rect.Y;
            r.Width = width; 

            List< BF_Area> areas=linked_control.GetAreas();

            for (int i = 0; i < areas.Count; i++)
            {
                height =(int)( areas[i].MeasureLegendaItemHeight(g, r) + 8);
                r.Height = height;

                g.FillRectangle(Brushes.White, r);

                areas[i].DrawLegendaItem(g, r);
                r.Y += height;

                // The test runs after the Y advance with the old height. For a 100 px rectangle
                // with 30 px items, Y reaches 90, and the bottom would be 120, so a new column
                // starts after three items.
                if (r.Bottom > rect.Bottom)
                {
                    r.Y = rect.Y;
                    r.X += width;
                }
            }
            List< BF_Diagram> diagrams=linked_control.GetDiagrams();
            for (int i = 0; i < diagrams.Count; i++)
            {
                height = (int)(diagrams[i].MeasureLegendaItemHeight(g, r) + 8);
                r.Height = height;

                g.FillRectangle(Brushes.White, r);

                diagrams[i].DrawLegendaItem(g, r);
                r.Y += height;

                if (r.Bottom > rect.Bottom)
                {
                    r.Y = rect.Y;
                    r.X += width;
                }
            }

            List<FlowLinesDiagram> flowlines = linked_control.GetFlowLineDiagrams();
            for (int i = 0; i < flowlines.Count; i++)
            {
                height = (int)(flowlines[i].MeasureLegendaItemHeight(g, r) + 8);
                r.Height = height;

                g.FillRectangle(Brushes.White, r);

                flowlines[i].DrawLegendaItem(g, r);
                r.Y += height;

                if (r.Bottom > rect.Bottom)
                {
                    r.Y = rect.Y;
                    r.X += width;
                }
            }

        }
    }
}

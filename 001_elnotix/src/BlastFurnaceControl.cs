/*
 * Hosts a furnace drawing with scroll bars and a legend in a split container, plus toolbar and
 * context-menu commands for zoom, print, save, copy, settings and an about dialog. The
 * BlastFurnaceView holds the geometry, the lists of areas, diagrams and flow-line diagrams, and
 * the scale and scroll offset. Public methods edit those lists and call RefrashView, which
 * repaints both the drawing and the legend. Legenda reads the same lists back through GetAreas,
 * GetDiagrams and GetFlowLineDiagrams. UpdateScale must follow any change of scale or panel size,
 * because it rebuilds the scroll ranges and resets the offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BlastFurnaceGraphics
{
    /// <summary>
    /// Представляет компонент для отображения и управления графическим моделированием доменной печи
    /// </summary>
    public class BlastFurnaceControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Renders the furnace into panel1 and keeps the scale, the X/Y scroll offset and the lists
        /// that both the drawing and the legend show.
        /// </summary>
        private BlastFurnaceView view;

        /// <summary>
        /// Geometry last passed to the view; GetGeometry reads it back from the view, not from this
        /// field.
        /// </summary>
        private BlastFurnaceGeometry geom;

        /// <summary>
        /// Draws the legend into splitContainer1.Panel2, pulling its item lists from this control
        /// through linked_control.
        /// </summary>
        private Legenda legenda;
        
        #region графические компоненты
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton bUp;
        private System.Windows.Forms.ToolStripButton bDown;
        private System.Windows.Forms.ToolStripButton bFit;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton bSaveImage;
        private System.Windows.Forms.ToolStripButton bInfo;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.ToolStripButton bPrint;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripButton btnSettings;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem miZoomIn;
        private ToolStripMenuItem miZoomOut;
        private ToolStripMenuItem miResetScale;
        private ToolStripMenuItem miPrint;
        private ToolStripMenuItem miSaveImage;
        private ToolStripMenuItem miCopyImage;
        private ToolStripMenuItem miSettings;
        private ToolStripMenuItem miInfo;
        private ToolStripSeparator toolStripSeparator2;

        #endregion

        /// <summary>
        /// Paints immediately through a temporary Graphics instead of waiting for a Paint message,
        /// so scrolling redraws at once; the Graphics is disposed after each call.
        /// </summary>
        protected void Draw()
        {
            if (view == null)
                return;

            Graphics gr = panel1.CreateGraphics();

            view.Draw(gr,panel1.ClientRectangle);

            gr.Dispose();
        }


        /// <summary>
        /// Обновление диапазонов полос прокрутки с учетом текущего масштаба.
        /// Подготовка к смене масштаба
        /// </summary>
        protected void UpdateScale()
        {
            // Returns early if the view is missing, because the scroll ranges are derived from the
            // view's image size.
            if (view == null)
                return;

            float w = view.GetImageWidth(panel1.ClientRectangle); // Ширина изображения
            // Clamped to 1 so that the scroll bar Maximum never becomes zero or negative.
            if (w <= 0)
                w = 1;
            float h = view.GetImageHeight(panel1.ClientRectangle); // Высота изображения
            if (h <= 0)
                h = 1;

            vScrollBar1.Minimum = 0;
            vScrollBar1.Maximum = (int)h;
            // With LargeChange equal to the visible size, the furthest reachable value is Maximum
            // - LargeChange + 1. For an 800 px image in a 300 px panel, that is 501, which brings
            // the image's right edge into view.
            vScrollBar1.LargeChange = panel1.Height;

            hScrollBar1.Minimum = 0;
            hScrollBar1.Maximum = (int)w;
            hScrollBar1.LargeChange = panel1.Width;

            // Every rescale or resize scrolls back to the origin, so the scroll bars and the view
            // offset stay in agreement.
            hScrollBar1.Value = 0;
            vScrollBar1.Value = 0;
            view.X = 0;
            view.Y = 0;
            panel1.Invalidate();
        }

        public BlastFurnaceControl()
        {
               // The view is created before InitializeComponent because the panel handlers
               // attached there use it; UpdateScale runs last because it needs panel1 and the
               // scroll bars.
               view = new BlastFurnaceView();
               geom = new BlastFurnaceGeometry();
                InitializeComponent();
                view.SetGeometry(geom);
                legenda = new Legenda();
                // The legend pulls its lists through this back-reference, so it must be set before
                // the first legend paint.
                legenda.linked_control = this;
                UpdateScale();
        }

        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (view == null)
                return;
            view.Draw(e.Graphics,  panel1.ClientRectangle);
        }

        private void panel1_Resize(object sender, System.EventArgs e)
        {
            // Resizing changes the visible size that LargeChange is based on, so the ranges are
            // rebuilt and the offset is reset before repainting.
            UpdateScale();
            panel1.Invalidate();
            panel1.Refresh();
        }

        private void bUp_Click(object sender, System.EventArgs e)
        {
         // Passes a step of 0.2 to the view; UpdateScale then recomputes the scroll ranges for the
         // new image size.
         view.ScaleUp(0.2F);
           UpdateScale();
            panel1.Invalidate();
        }

        private void bDown_Click(object sender, System.EventArgs e)
        {
          view.ScaleDown(0.2F);
            UpdateScale();
            panel1.Invalidate();
        }

        private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            int val = e.NewValue;
            // The offset is the negated scroll value: scrolling down to 120 sets Y to -120, which
            // shifts the drawing up by 120 px.
            view.Y = -val;
            Draw();
        }

        private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            int val = e.NewValue;
            view.X = -val;
            Draw();
        }

        public void ResetScale()
        {
            // Returns to scale 1; UpdateScale resets the scroll offset and invalidates the panel,
            // so no separate repaint is needed.
            view.Scale = 1F;
            UpdateScale();
        }

        private void bFit_Click(object sender, System.EventArgs e)
        {
            ResetScale();
        }

        /// <summary>
        /// Установить геометрию
        /// </summary>
        public void SetGeometry(BlastFurnaceGeometry g)
        {
            geom = g;
            // Updates both the field and the view so the two stay in sync.
            view.SetGeometry(g);

            panel1.Invalidate();
        }

        public BlastFurnaceGeometry GetGeometry()
        {
            return view.GetGeometry();
        }

        /// <summary>
        /// Установить области
        /// </summary>
        public void SetAreas(List<BF_Area> list)
        {
            if (view == null)
                return;
            // Stores the given list as the view's area list and repaints the drawing and the
            // legend.
            view.Areas = list;

            RefrashView();
        }
        /// <summary>
        /// Получить области
        /// </summary>
        public List< BF_Area> GetAreas()
        {
            if (view == null)
                return null;
            return view.Areas;
        }
        /// <summary>
        /// Добавить область
        /// </summary>
        public void AddArea(BF_Area ar)
        {
            if (view == null)
                return;

            // Creates the list on first use so that adding works even when no list was set.
            if (view.Areas == null)
                view.Areas = new List<BF_Area>();
            view.Areas.Add(ar);
            RefrashView();
        }
        public void DeleteAllAreas()
        {
            if (view == null)
                return;

            // With no list there is nothing to clear, so no repaint happens.
            if (view.Areas == null)
                return;

            view.Areas.Clear();
            RefrashView();
        }
        public BF_Area GetArea()
        {
            if (view == null)
                return null;

            if (view.Areas == null)
                return null;
            if (view.Areas.Count < 1)
                return null;

            // The first area is treated as the single current area.
            return view.Areas[0];
        }
        public void SetArea(BF_Area ar)
        {
            if (view == null)
                return;

            if (view.Areas == null)
                view.Areas = new List<BF_Area>();

            // When the list is empty the area is appended; otherwise only index 0 is replaced and
            // any later areas stay.
            if (view.Areas.Count < 1)
                view.Areas.Add(ar);
            else
                view.Areas[0] = ar;

            RefrashView();
        }

        /// <summary>
        /// Установить графики
        /// </summary>
        public void SetDiagrams(List< BF_Diagram> list)
        {
            if (view == null)
                return;
            view.Diagrams = list;

            RefrashView();
        }
        /// <summary>
        /// Получить список графиков
        /// </summary>
        public List< BF_Diagram> GetDiagrams()
        {
            if (view == null)
                return null;
            return view.Diagrams;
        }
        /// <summary>
        /// Добавить график
        /// </summary>
        public void AddDiagram(BF_Diagram d)
        {
            if (view == null)
                return;

            // Creates the list on first use, as AddArea does for areas.
            if (view.Diagrams == null)
                view.Diagrams = new List<BF_Diagram>();

            view.Diagrams.Add(d);
            RefrashView();
        }
        public void DeleteAllDiagrams()
        {
            if (view == null)
                return;

            if (view.Diagrams == null)
                return;

            view.Diagrams.Clear();
            RefrashView();
        }

        /// <summary>
        /// Установить списко графиков потоков
        /// </summary>
        public void SetFlowLineDiagrams(List<FlowLinesDiagram> list)
        {
            if (view == null)
                return;
            view.FlowLineDiagrams = list;

            RefrashView();
        }
        /// <summary>
        /// Получить график потоков
        /// </summary>
        public List<FlowLinesDiagram> GetFlowLineDiagrams()
        {
            if (view == null)
                return null;
            return view.FlowLineDiagrams;
        }
        /// <summary>
        /// Добавить график потоков
        /// </summary>
        public void AddFlowLineDiagram(FlowLinesDiagram d)
        {
            if (view == null)
                return;

            // Creates the list on first use, as AddArea does for areas.
            if (view.FlowLineDiagrams == null)
                view.FlowLineDiagrams = new List<FlowLinesDiagram>();

            view.FlowLineDiagrams.Add(d);
            RefrashView();
        }
        public void DeleteAllFlowLineDiagrams()
        {
            if (view == null)
                return;

            if (view.FlowLineDiagrams == null)
                return;

            view.FlowLineDiagrams.Clear();
            RefrashView();
        }
        /// <summary>
        /// Перерисовать окно
        /// </summary>
        public void RefrashView()
        {
            // Invalidates the whole control, the drawing panel and the legend panel, then Update
            // processes the pending paints synchronously before returning.
            this.Invalidate();
            panel1.Invalidate();
            splitContainer1.Panel2.Invalidate(); // легенда
            this.Update();
        }

        /// <summary>
        /// Получить изображение фурмы в виде картинки
        /// </summary>
        public Image GetImage()
        {
            // Image size comes from the view at its current scale, not from the visible panel
            // size.
            int img_w = (int)(view.GetImageWidth(panel1.ClientRectangle));
            int img_h = (int)view.GetImageHeight(panel1.ClientRectangle);

            // Example: a 600 px drawing with a 160 px legend gives 764 px, and the legend starts
            // at x = 604, leaving the 4 px gap that the splitter occupies on screen.
            img_w += this.splitContainer1.Panel2.Width + 4; // Легенда +4 это ширина вертикального разделителя SplitterFixed3D


            // The bitmap height is the drawing's height only, so the legend wraps into columns
            // within that height.
            Image img = new Bitmap(img_w, img_h);
            Graphics gr = Graphics.FromImage(img);

            // White background so that areas not painted by the view or legend are not left
            // transparent.
            gr.FillRectangle(Brushes.White, 0, 0, img.Width, img.Height);

            
                view.DrawWithNoPosition(gr, panel1.ClientRectangle); // пусть рисует без учета вертикального отступа сверху, так картинка и дальше будет идентична

            Rectangle lr=new Rectangle();
            lr.X = img_w - splitContainer1.Panel2.Width;
            lr.Width = splitContainer1.Panel2.Width;
            lr.Y = 0;
            lr.Height = img_h;
            legenda.Draw(gr, lr);

            gr.Dispose();

            // Redraws the on-screen control after the off-screen rendering.
            RefrashView();
            return img;
            
        }

        /// <summary>
        /// Сохранить изображение фурмы в файл
        /// </summary>
        /// <param name="path">файл должен иметь расширение png</param>
        public void SaveToFile(string path)
        {
            // Always writes PNG, whatever extension the path has; the bitmap is disposed after
            // saving.
            using (Image img = GetImage())
                img.Save(path, ImageFormat.Png);
        }


        public void SaveImageDialog()
        {
            // Cancel leaves everything unchanged; any failure while saving is reported with a
            // fixed message.
            if (saveFileDialog1.ShowDialog(this.Parent) == DialogResult.Cancel)
                return;

            try
            {
                SaveToFile(saveFileDialog1.FileName);
            }
            catch (Exception) { MessageBox.Show("Не удалось сохранить файл", "Ошибка"); }

        }

        private void bSaveImage_Click(object sender, System.EventArgs e)
        {
            SaveImageDialog();
        }
        private void bInfo_Click(object sender, System.EventArgs e)
        {
            // Shown modally, owned by the containing form, and disposed once closed.
            dlgAbout ab = new dlgAbout();
            ab.ShowDialog(this.FindForm());
            ab.Dispose();

        }

        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (view == null)
            {
                // Nothing to print: the job is cancelled and no further pages are requested.
                e.Cancel = true;
                e.HasMorePages = false;
                return;
            }

            // Printing also resets the on-screen scale and scroll position to their defaults.
            ResetScale();

            e.PageSettings.Color = true;

            Rectangle pr = new Rectangle();
            pr.X = e.PageBounds.X;
            pr.Y = e.PageBounds.Y;
            // The drawing gets the page width minus the legend and the 4 px separator; the legend
            // is placed flush against the right edge of the page.
            pr.Width = e.PageBounds.Width - splitContainer1.Panel2.Width-4; //-4 это ширина разделителя вместе с границами
            pr.Height = e.PageBounds.Height;
            // Only one page is produced, since HasMorePages keeps its default of false.
            view.DrawWithNoPosition(e.Graphics, pr);

            Rectangle lr = new Rectangle();
            lr.X = e.PageBounds.Right - splitContainer1.Panel2.Width;
            lr.Width = splitContainer1.Panel2.Width;
            lr.Y = e.PageBounds.Y;
            lr.Height = e.PageBounds.Height;
            legenda.Draw(e.Graphics, lr);

        }
        public void PrintDialog()
        {
            try
            {
                // Prints only when the dialog returns OK; any exception's message is shown in a
                // message box.
                if (printDialog1.ShowDialog(this.Parent) != DialogResult.OK) return;
                printDocument1.Print();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void bPrint_Click(object sender, System.EventArgs e)
        {
            PrintDialog();
        }

        private void splitContainer1_Panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (legenda == null)
                return;
            // The legend fills the client area of the right-hand split panel.
            legenda.Draw(e.Graphics, splitContainer1.Panel2.ClientRectangle);
        }

        private void splitContainer1_Panel2_Resize(object sender, System.EventArgs e)
        {
            // Forces an immediate repaint, because the legend's column wrapping depends on the
            // panel height.
            splitContainer1.Panel2.Invalidate();
            splitContainer1.Panel2.Update();
        }

        private void btnSettings_Click(object sender, System.EventArgs e)
        {
            dlgSettings dlg = new dlgSettings();
            dlg.ShowDialog(this.FindForm());
            dlg.Dispose();

            try
            {
                // Settings are persisted to the user's application data folder after the dialog
                // closes; a failed save is ignored silently.
                BFV_Settings.Current.Save(Application.UserAppDataPath + @"\BlastFurnaceGraphics.xml");
            }
            catch (Exception) { }
            // Repaints so that any changed appearance settings show at once.
            RefrashView();
            this.Refresh();
        }

        private void BlastFurnaceControl_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Reads the same file that the settings dialog writes; any failure falls back to
                // default settings.
                BFV_Settings.Current = BFV_Settings.LoadData(Application.UserAppDataPath + @"\BlastFurnaceGraphics.xml");
            }
            catch (Exception) { BFV_Settings.Current = new BFV_Settings(); }
        }

        public void CopyImage()
        {
            // Places the same composite image that GetImage builds (drawing plus legend) on the
            // clipboard.
            Image img = GetImage();
            Clipboard.SetImage(img);
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            CopyImage();
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the components container, which owns the context menu, before the base control
        /// is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlastFurnaceControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.miZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.miResetScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.miSaveImage = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopyImage = new System.Windows.Forms.ToolStripMenuItem();
            this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.miInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.bUp = new System.Windows.Forms.ToolStripButton();
            this.bDown = new System.Windows.Forms.ToolStripButton();
            this.bFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bPrint = new System.Windows.Forms.ToolStripButton();
            this.bSaveImage = new System.Windows.Forms.ToolStripButton();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.bInfo = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.ContextMenuStrip = this.contextMenuStrip1;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(269, 266);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miZoomIn,
            this.miZoomOut,
            this.miResetScale,
            this.toolStripSeparator2,
            this.miPrint,
            this.miSaveImage,
            this.miCopyImage,
            this.miSettings,
            this.miInfo});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(242, 186);
            // 
            // miZoomIn
            // 
            this.miZoomIn.Name = "miZoomIn";
            this.miZoomIn.Size = new System.Drawing.Size(241, 22);
            this.miZoomIn.Text = "Увеличить масштаб";
            this.miZoomIn.Click += new System.EventHandler(this.bUp_Click);
            // 
            // miZoomOut
            // 
            this.miZoomOut.Name = "miZoomOut";
            this.miZoomOut.Size = new System.Drawing.Size(241, 22);
            this.miZoomOut.Text = "Уменьшить масштаб";
            this.miZoomOut.Click += new System.EventHandler(this.bDown_Click);
            // 
            // miResetScale
            // 
            this.miResetScale.Name = "miResetScale";
            this.miResetScale.Size = new System.Drawing.Size(241, 22);
            this.miResetScale.Text = "Обычный масштаб";
            this.miResetScale.Click += new System.EventHandler(this.bFit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(238, 6);
            // 
            // miPrint
            // 
            this.miPrint.Name = "miPrint";
            this.miPrint.Size = new System.Drawing.Size(241, 22);
            this.miPrint.Text = "Печать";
            this.miPrint.Click += new System.EventHandler(this.bPrint_Click);
            // 
            // miSaveImage
            // 
            this.miSaveImage.Name = "miSaveImage";
            this.miSaveImage.Size = new System.Drawing.Size(241, 22);
            this.miSaveImage.Text = "Сохранить в файл";
            this.miSaveImage.Click += new System.EventHandler(this.bSaveImage_Click);
            // 
            // miCopyImage
            // 
            this.miCopyImage.Name = "miCopyImage";
            this.miCopyImage.Size = new System.Drawing.Size(241, 22);
            this.miCopyImage.Text = "Копировать изображение";
            this.miCopyImage.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // miSettings
            // 
            this.miSettings.Name = "miSettings";
            this.miSettings.Size = new System.Drawing.Size(241, 22);
            this.miSettings.Text = "Настроить внешний вид";
            this.miSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // miInfo
            // 
            this.miInfo.Name = "miInfo";
            this.miInfo.Size = new System.Drawing.Size(241, 22);
            this.miInfo.Text = "Информация";
            this.miInfo.Click += new System.EventHandler(this.bInfo_Click);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.Location = new System.Drawing.Point(3, 272);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(269, 19);
            this.hScrollBar1.TabIndex = 1;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar1.Location = new System.Drawing.Point(275, 3);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(20, 266);
            this.vScrollBar1.TabIndex = 2;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bUp,
            this.bDown,
            this.bFit,
            this.toolStripSeparator1,
            this.bPrint,
            this.bSaveImage,
            this.btnCopy,
            this.btnSettings,
            this.bInfo});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(461, 25);
            this.toolStrip.TabIndex = 3;
            // 
            // bUp
            // 
            this.bUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bUp.Image = ((System.Drawing.Image)(resources.GetObject("bUp.Image")));
            this.bUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bUp.Name = "bUp";
            this.bUp.Size = new System.Drawing.Size(23, 22);
            this.bUp.Text = "+";
            this.bUp.ToolTipText = "Увеличить масштаб";
            this.bUp.Click += new System.EventHandler(this.bUp_Click);
            // 
            // bDown
            // 
            this.bDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bDown.Image = ((System.Drawing.Image)(resources.GetObject("bDown.Image")));
            this.bDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bDown.Name = "bDown";
            this.bDown.Size = new System.Drawing.Size(23, 22);
            this.bDown.Text = "-";
            this.bDown.ToolTipText = "Уменьшить масштаб";
            this.bDown.Click += new System.EventHandler(this.bDown_Click);
            // 
            // bFit
            // 
            this.bFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bFit.Image = ((System.Drawing.Image)(resources.GetObject("bFit.Image")));
            this.bFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bFit.Name = "bFit";
            this.bFit.Size = new System.Drawing.Size(23, 22);
            this.bFit.Text = "Сброс";
            this.bFit.ToolTipText = "Обычный масштаб";
            this.bFit.Click += new System.EventHandler(this.bFit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // bPrint
            // 
            this.bPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bPrint.Image = ((System.Drawing.Image)(resources.GetObject("bPrint.Image")));
            this.bPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bPrint.Name = "bPrint";
            this.bPrint.Size = new System.Drawing.Size(23, 22);
            this.bPrint.Text = "Печать";
            this.bPrint.Click += new System.EventHandler(this.bPrint_Click);
            // 
            // bSaveImage
            // 
            this.bSaveImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bSaveImage.Image = ((System.Drawing.Image)(resources.GetObject("bSaveImage.Image")));
            this.bSaveImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bSaveImage.Name = "bSaveImage";
            this.bSaveImage.Size = new System.Drawing.Size(23, 22);
            this.bSaveImage.Text = "Сохранить в файл";
            this.bSaveImage.Click += new System.EventHandler(this.bSaveImage_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(23, 22);
            this.btnCopy.Text = "Копировать изображение";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnSettings.Image")));
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(23, 22);
            this.btnSettings.Text = "Настройки внешнего вида";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // bInfo
            // 
            this.bInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bInfo.Image = ((System.Drawing.Image)(resources.GetObject("bInfo.Image")));
            this.bInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bInfo.Name = "bInfo";
            this.bInfo.Size = new System.Drawing.Size(23, 22);
            this.bInfo.Text = "Информация";
            this.bInfo.Click += new System.EventHandler(this.bInfo_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "png";
            this.saveFileDialog1.Filter = "Portable network graphics (*.png)|*.png";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.Title = "Сохранить изображение в файл";
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(3, 28);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.hScrollBar1);
            this.splitContainer1.Panel1.Controls.Add(this.vScrollBar1);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Panel2.Resize += new System.EventHandler(this.splitContainer1_Panel2_Resize);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(455, 295);
            this.splitContainer1.SplitterDistance = 299;
            this.splitContainer1.TabIndex = 4;
            // 
            // BlastFurnaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Name = "BlastFurnaceControl";
            this.Size = new System.Drawing.Size(461, 326);
            this.Load += new System.EventHandler(this.BlastFurnaceControl_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}

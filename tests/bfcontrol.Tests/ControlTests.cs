/*
 * UI tests for the furnace control in the main window. Each test opens the window through Ui.Open
 * and finds inner controls by name. It then adds zones, diagrams or stream lines and inspects
 * exact-colour pixels in the PNG the control saves (Ui.Image with Ui.Points or Ui.Picture). Events
 * the tests cannot trigger directly (property change, scroll, print page) are raised by invoking
 * protected methods through reflection. Tests that touch settings delete the settings file and
 * reset BFV_Settings.Current in finally, so later tests start from defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BlastFurnaceGraphics;
using GazDynam;
using Xunit;

// Элемент отображения печи в главном окне программы
public class ControlTests
{
	/// <summary>
	/// These flags reach protected or private instance members: OnPropertyValueChanged, OnScroll,
	/// OnPrintPage, printDocument1 and msgbox_text.
	/// </summary>
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Builds a four-point zone whose second and third arrays both start from h, so a zone made
	/// with h = 6 lies above one made with h = 1. The colour identifies the zone in pixel checks,
	/// so zones in one test need distinct colours.
	/// </summary>
	static BF_Area Zone(Color col, BF_AreaPosition pos, BF_AreaStyle style, double h)
	{
		BF_Area a = new BF_Area(new double[] { 1, 2, 3, 4 }, new double[] { h, h + 0.2, h + 0.3, h + 0.3 }, new double[] { h + 2, h + 2.3, h + 2.4, h + 2.4 });
		a.FillColor = col; a.Position = pos; a.Style = style; a.Name = col.Name;
		return a;
	}

	/// <summary>
	/// Builds a flat diagram of five equal values on a 10..20 scale, drawn in the height band from
	/// h0 to h. A value of 20 is the top of the scale and 10 the bottom.
	/// </summary>
	static BF_Diagram Diagram(Color col, BF_AreaPosition pos, float value, float h0, float h)
	{
		BF_Diagram d = new BF_Diagram(col.Name);
		for (int i = 1; i <= 5; i++) d.AddPoint(i, value);
		d.LineColor = col; d.position = pos; d.MinValue = 10; d.MaxValue = 20; d.h0 = h0; d.h = h;
		return d;
	}

	[Fact]
	public void Start_ShowsSolverParametersAndItsFurnaceProfile()
	{
		using (MainForm f = Ui.Open())
		{
			PropertyGrid g = Ui.Find<PropertyGrid>(f, "propertyGrid1");
			BF_GasDynam gd = Assert.IsType<BF_GasDynam>(g.SelectedObject);
			GridItem root = g.SelectedGridItem;
			while (root.Parent != null) root = root.Parent;
			string[] cats = root.GridItems.Cast<GridItem>().Select(i => i.Label).ToArray();
			foreach (string cat in new[] { "Профиль", "Фурмы", "Дутье", "Температура", "Шихта" })
				Assert.Contains(cat, cats);

			BlastFurnaceGeometry geom = Ui.Furnace(f).GetGeometry();
			// The picture holds diameters while the solver holds radii, so each radius is doubled.
			Assert.Equal(2 * gd.RK, geom.D_Kolosh);
			Assert.Equal(2 * gd.RR, geom.D_Rasp);
			Assert.Equal(2 * gd.RG, geom.D_Hearth);
			Assert.Equal(gd.HK + gd.HH + gd.HR + gd.HZ + gd.HG, geom.GetHeight());
			// The comparison uses 9 decimal places, because the subtraction may not match exactly
			// in floating point.
			Assert.Equal(gd.HG - gd.HF, geom.h_furm, 9);

			// значение профиля, изменённое в таблице, переходит на рисунок
			GridItem rk = root.GridItems["Профиль"].GridItems.Cast<GridItem>().Single(i => i.PropertyDescriptor.Name == "RK");
			// SetValue alone changes only the solver object. The grid's protected
			// OnPropertyValueChanged is then raised as after a user edit, and the new RK of 3.0
			// must show up as a throat diameter of 6.0.
			rk.PropertyDescriptor.SetValue(gd, 3.0);
			typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", Hidden).Invoke(g, new object[] { new PropertyValueChangedEventArgs(rk, 4.45) });
			Assert.Equal(6.0, Ui.Furnace(f).GetGeometry().D_Kolosh);
		}
	}

	[Fact]
	public void Zones_AreDrawnInTheirStyleOnTheirSide()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			BF_Area left = Zone(Color.Red, BF_AreaPosition.LEFT, BF_AreaStyle.FILLED, 1);
			left.Points = left.Points; // список точек, присвоенный самому себе, сохраняется
			c.AddArea(left);
			c.AddArea(Zone(Color.Blue, BF_AreaPosition.RIGHT, BF_AreaStyle.LINE, 1));
			c.AddArea(Zone(Color.Lime, BF_AreaPosition.SYMMETRIC, BF_AreaStyle.DOT_LINE, 6));
			// The furnace axis is in the middle of the picture, so pixels left of it belong to the
			// left side.
			int axis = Ui.PictureWidth(c) / 2;
			Bitmap b = Ui.Image(c);

			// Picture drops legend pixels, so legend swatches do not count toward either side.
			List<Point> red = Ui.Picture(b, c, Color.Red);
			List<Point> blue = Ui.Picture(b, c, Color.Blue);
			List<Point> lime = Ui.Picture(b, c, Color.Lime);
			Assert.NotEmpty(red);
			Assert.All(red, p => Assert.True(p.X < axis));
			Assert.All(blue, p => Assert.True(p.X > axis));
			Assert.Contains(lime, p => p.X < axis);
			Assert.Contains(lime, p => p.X > axis);
			// залитая область закрашена внутри, контурная - нет
			Assert.Equal(Color.Red.ToArgb(), b.GetPixel((int)red.Average(p => p.X), (int)red.Average(p => p.Y)).ToArgb());
			Assert.NotEqual(Color.Blue.ToArgb(), b.GetPixel((int)blue.Average(p => p.X), (int)blue.Average(p => p.Y)).ToArgb());
		}
	}

	[Fact]
	public void Zone_MustBeClosed_ReachesWallAndAxis()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			int axis = Ui.PictureWidth(c) / 2;
			BF_Area open = Zone(Color.Red, BF_AreaPosition.LEFT, BF_AreaStyle.FILLED, 1);
			c.AddArea(open);
			// The image is saved again after MustBeClosed changes, so the second picture reflects
			// the new setting. Filtering on X < axis keeps only the left-hand zone, which also
			// excludes the legend.
			List<Point> o = Ui.Points(Ui.Image(c), Color.Red).Where(p => p.X < axis).ToList();
			open.MustBeClosed = true;
			List<Point> k = Ui.Points(Ui.Image(c), Color.Red).Where(p => p.X < axis).ToList();
			// Open, the zone stops more than 20 px short of the axis. Closed, it reaches within 2
			// px of the axis and extends at least 5 px further toward the wall.
			Assert.True(axis - o.Max(p => p.X) > 20);
			Assert.True(axis - k.Max(p => p.X) <= 2);
			Assert.True(k.Min(p => p.X) < o.Min(p => p.X) - 5);
		}
	}

	[Fact]
	public void Diagrams_AreScaledIntoTheirBandOnTheirSide()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			int axis = Ui.PictureWidth(c) / 2;
			// максимум в полосе 0..4 м и минимум в полосе 4..8 м - на одной высоте, максимум в 4..8 м - выше
			c.AddDiagram(Diagram(Color.Red, BF_AreaPosition.LEFT, 20, 0, 4));
			c.AddDiagram(Diagram(Color.Blue, BF_AreaPosition.RIGHT, 10, 4, 8));
			c.AddDiagram(Diagram(Color.Lime, BF_AreaPosition.SYMMETRIC, 20, 4, 8));
			Bitmap b = Ui.Image(c);
			List<Point> red = Ui.Picture(b, c, Color.Red);
			List<Point> blue = Ui.Picture(b, c, Color.Blue);
			List<Point> lime = Ui.Picture(b, c, Color.Lime);
			Assert.All(red, p => Assert.True(p.X < axis));
			Assert.All(blue, p => Assert.True(p.X > axis));
			Assert.Contains(lime, p => p.X < axis);
			Assert.Contains(lime, p => p.X > axis);
			// Equal heights are allowed 1 px of rounding in the averaged Y.
			Assert.InRange(red.Average(p => p.Y) - blue.Average(p => p.Y), -1, 1);
			Assert.True(lime.Average(p => p.Y) < red.Average(p => p.Y) - 20);
		}
	}

	[Fact]
	public void Legend_ListsZonesDiagramsAndStreamLines_InPanelAndImage()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			// Image pixels at or past picture width + 4 belong to the legend drawn to the right of
			// the picture.
			int legend = Ui.PictureWidth(c) + 4;
			Panel p2 = Ui.Find<SplitContainer>(c, "splitContainer1").Panel2;
			int painted = 0;
			// The counter shows that the legend panel was actually repainted after the additions
			// once DoEvents runs.
			p2.Paint += delegate { painted++; };
			c.AddArea(Zone(Color.Red, BF_AreaPosition.LEFT, BF_AreaStyle.FILLED, 1));
			c.AddDiagram(Diagram(Color.Blue, BF_AreaPosition.LEFT, 15, 0, 4));
			// A 2 by 2 stream-line grid is the smallest input that still gets a legend entry in
			// this test.
			FlowLinesDiagram fl = new FlowLinesDiagram(2, 2);
			fl.LineColor = Color.Lime;
			c.AddFlowLineDiagram(fl);
			Application.DoEvents();
			Assert.True(painted > 0);
			Bitmap b = Ui.Image(c);
			Bitmap panel = new Bitmap(p2.Width, p2.Height);
			p2.DrawToBitmap(panel, new Rectangle(0, 0, p2.Width, p2.Height));
			foreach (Color col in new[] { Color.Red, Color.Blue, Color.Lime })
			{
				Assert.Contains(Ui.Points(b, col), p => p.X >= legend);
				Assert.NotEmpty(Ui.Points(panel, col));
			}
		}
	}

	[Fact]
	public void Zoom_ToolbarAndMenu_ScaleThePictureAndNormalScaleRestoresIt()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			ToolStripItemCollection menu = Ui.Find<Panel>(c, "panel1").ContextMenuStrip.Items;
			int w = Ui.PictureWidth(c), w0 = Ui.Image(c).Width;
			Ui.Tool(c, "bUp").PerformClick();
			// Only the picture part scales; the legend width w0 - w stays fixed. With w = 100, one
			// zoom-in gives 120, so the image becomes w0 + 20.
			Assert.Equal(w0 + (int)(w * 1.2f) - w, Ui.Image(c).Width);
			menu["miZoomOut"].PerformClick();
			menu["miZoomOut"].PerformClick();
			// The expected widths imply steps of 0.2 added or subtracted: 1.0 to 1.2, then 1.0 and
			// 0.8. Dividing by 1.2 twice would give about 0.83 instead.
			Assert.Equal(w0 + (int)(w * 0.8f) - w, Ui.Image(c).Width);
			Ui.Tool(c, "bFit").PerformClick();
			Assert.Equal(w0, Ui.Image(c).Width);
		}
	}

	[Fact]
	public void Zoom_FactorIsKeptBetween02And20()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			// полоса прокрутки охватывает изображение в текущем масштабе
			HScrollBar h = Ui.Find<HScrollBar>(c, "hScrollBar1");
			int w = Ui.PictureWidth(c);
			for (int i = 0; i < 10; i++) Ui.Tool(c, "bDown").PerformClick();
			// Ten steps down from 1.0 would pass zero (1.0 - 2.0) without a lower bound, yet the
			// scroll maximum stops at 0.2 of the width.
			Assert.Equal((int)(w * 0.2f), h.Maximum);
			for (int i = 0; i < 120; i++) Ui.Tool(c, "bUp").PerformClick();
			// 120 steps up from 0.2 would reach 24.2 without an upper bound, yet the scroll
			// maximum stops at 20 times the width.
			Assert.Equal(w * 20, h.Maximum);
		}
	}

	[Fact]
	public void ScrollBars_MoveThePicture()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			Panel panel = Ui.Find<Panel>(c, "panel1");
			// The wall's top-left corner is found from the black pixels of the panel as it is
			// actually drawn, not from the saved file.
			Func<Point> corner = delegate
			{
				Bitmap b = new Bitmap(panel.Width, panel.Height);
				panel.DrawToBitmap(b, new Rectangle(0, 0, panel.Width, panel.Height));
				List<Point> wall = Ui.Points(b, Color.Black);
				return new Point(wall.Min(p => p.X), wall.Min(p => p.Y));
			};
			// Zooming in first makes the picture larger than the panel, so both scroll bars have
			// room to move.
			for (int i = 0; i < 5; i++) Ui.Tool(c, "bUp").PerformClick();
			Point before = corner();
			MethodInfo scroll = typeof(ScrollBar).GetMethod("OnScroll", Hidden);
			scroll.Invoke(Ui.Find<VScrollBar>(c, "vScrollBar1"), new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, 10) });
			scroll.Invoke(Ui.Find<HScrollBar>(c, "hScrollBar1"), new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, 30) });
			Point after = corner();
			// Scrolling down by 10 and right by 30 shifts the drawing up by 10 and left by 30,
			// within 1 px.
			Assert.InRange(after.Y, before.Y - 11, before.Y - 9);
			Assert.InRange(after.X, before.X - 31, before.X - 29);
		}
	}

	[Fact]
	public void SaveImage_WritesPngChosenInDialog_AndReportsUnwritablePath()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			c.AddArea(Zone(Color.Red, BF_AreaPosition.LEFT, BF_AreaStyle.FILLED, 1));
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			Action<Form> choose = dlg =>
			{
				// The file-name box is the one plain ComboBox with DropDown style; derived combo
				// types such as the file-type list are excluded by the exact type check.
				dlg.Controls.OfType<ComboBox>().Single(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				dlg.Controls.OfType<Button>().Single(x => x.Text == "Save").PerformClick();
			};
			// Exactly one modal form (the save dialog) appears when the path is writable.
			Assert.Single(Ui.Answer(c.SaveImageDialog, choose));
			Bitmap b = new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
			File.Delete(path);
			// The saved file includes the legend, so it is wider than the picture, and red appears
			// both in the drawing and in the legend.
			Assert.True(b.Width > Ui.PictureWidth(c));
			Assert.Contains(Ui.Points(b, Color.Red), p => p.X < Ui.PictureWidth(c));
			Assert.Contains(Ui.Points(b, Color.Red), p => p.X > Ui.PictureWidth(c));

			// A path under /proc cannot be created. Saving there must raise a second modal form, a
			// message box, whose private text field is read before the box is closed.
			path = "/proc/bfcontrol/image.png";
			string message = null;
			List<Form> shown = Ui.Answer(c.SaveImageDialog, choose, box =>
			{
				message = (string)box.GetType().GetField("msgbox_text", Hidden).GetValue(box);
				box.Close();
			});
			Assert.Equal(2, shown.Count);
			Assert.Equal("Не удалось сохранить файл", message);
			Assert.False(File.Exists(path));
		}
	}

	[Fact]
	public void CopyImage_PutsPictureOnClipboard()
	{
		using (MainForm f = Ui.Open())
		{
			// Clearing first ensures that the later ContainsImage result can only come from the
			// copy button.
			Clipboard.Clear();
			Assert.False(Clipboard.ContainsImage());
			Ui.Tool(Ui.Furnace(f), "btnCopy").PerformClick();
			Assert.True(Clipboard.ContainsImage());
		}
	}

	[Fact]
	public void Print_DrawsPictureAndLegendOnPage()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			c.AddArea(Zone(Color.Red, BF_AreaPosition.SYMMETRIC, BF_AreaStyle.FILLED, 1));
			PrintDocument doc = (PrintDocument)typeof(BlastFurnaceControl).GetField("printDocument1", Hidden).GetValue(c);
			Bitmap page = new Bitmap(850, 1100);
			Graphics g = Graphics.FromImage(page);
			g.Clear(Color.White);
			// A simulated 850 by 1100 page with 50 px margins; OnPrintPage is invoked directly so
			// no printer is needed.
			PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new PageSettings());
			typeof(PrintDocument).GetMethod("OnPrintPage", Hidden).Invoke(doc, new object[] { e });
			g.Dispose();
			// The part of the page right of the legend panel's width from the page edge is taken
			// as the legend area.
			int legend = 850 - Ui.Find<SplitContainer>(c, "splitContainer1").Panel2.Width;
			Assert.True(Ui.Points(page, Color.Black).Count(p => p.X < legend) > 1000);
			// A symmetric zone puts red in the left half of the picture; red past the legend
			// boundary is its legend entry.
			Assert.Contains(Ui.Points(page, Color.Red), p => p.X < legend / 2);
			Assert.Contains(Ui.Points(page, Color.Red), p => p.X >= legend);
		}
	}

	[Fact]
	public void Settings_EditedInDialog_SavedOnClose_ReadBackWhenControlLoads()
	{
		// The file is removed first so that the first window starts without stored settings.
		File.Delete(Ui.SettingsFile);
		try
		{
			using (MainForm f = Ui.Open())
			{
				List<Form> shown = Ui.Answer(() => Ui.Tool(Ui.Furnace(f), "btnSettings").PerformClick(), dlg =>
				{
					object edited = Ui.Find<PropertyGrid>(dlg, "propertyGrid1").SelectedObject;
					Assert.Same(BFV_Settings.Current, edited);
					// The change goes through the type descriptor, as the grid itself would set
					// it.
					TypeDescriptor.GetProperties(edited)["LineColor"].SetValue(edited, Color.Red);
					dlg.Close();
				});
				Assert.IsType<dlgSettings>(Assert.Single(shown));
			}
			// Disposing the window at the end of the using block must be what writes the file.
			Assert.True(File.Exists(Ui.SettingsFile));
			// Resetting to defaults in memory makes the second window prove it read LineColor back
			// from the file.
			BFV_Settings.Current = new BFV_Settings();
			using (MainForm f = Ui.Open())
			{
				Assert.Equal(Color.Red.ToArgb(), BFV_Settings.Current.LineColor.ToArgb());
				BlastFurnaceControl c = Ui.Furnace(f);
				// More than 500 red pixels in the picture show the loaded colour is used for
				// drawing, not just stored.
				Assert.True(Ui.Points(Ui.Image(c), Color.Red).Count(p => p.X < Ui.PictureWidth(c)) > 500);
			}
		}
		finally
		{
			File.Delete(Ui.SettingsFile);
			BFV_Settings.Current = new BFV_Settings();
		}
	}

	[Fact]
	public void Settings_MissingOrBrokenFile_GiveDefaults()
	{
		try
		{
			File.Delete(Ui.SettingsFile);
			BFV_Settings.Current.LineWidth = 7;
			// A LineWidth of 7 set in memory is replaced by the default 2 when no file exists, so
			// loading replaces Current rather than keeping it.
			using (Ui.Open()) Assert.Equal(2, BFV_Settings.Current.LineWidth);
			File.WriteAllText(Ui.SettingsFile, "<не настройки>");
			BFV_Settings.Current.LineWidth = 7;
			// Text that is not settings also yields the default 2 instead of an error.
			using (Ui.Open()) Assert.Equal(2, BFV_Settings.Current.LineWidth);
		}
		finally
		{
			File.Delete(Ui.SettingsFile);
			BFV_Settings.Current = new BFV_Settings();
		}
	}

	[Fact]
	public void Information_OpensAboutBox()
	{
		using (MainForm f = Ui.Open())
		{
			List<Form> shown = Ui.Answer(() => Ui.Tool(Ui.Furnace(f), "bInfo").PerformClick(), dlg => dlg.Close());
			Assert.IsType<dlgAbout>(Assert.Single(shown));
		}
	}
}

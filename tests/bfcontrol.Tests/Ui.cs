/*
 * Shared helpers for the UI and solver tests: opening the main window, finding controls by name,
 * reading the saved image as exact-colour pixels and answering modal dialogs. Parallel runs are
 * disabled because the tests share the settings file, the static BFV_Settings.Current and the
 * clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BlastFurnaceGraphics;
using GazDynam;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Общие действия тестов: главное окно, как его создаёт программа, чтение сохранённого изображения, ответы на диалоги
static class Ui
{
	public static readonly string SettingsFile = Application.UserAppDataPath + @"\BlastFurnaceGraphics.xml";

	public static MainForm Open()
	{
		MainForm f = new MainForm();
		f.Show();
		// Pumping messages once lets the window finish loading and painting before a test inspects
		// it.
		Application.DoEvents();
		return f;
	}

	public static T Find<T>(Control root, string name) where T : Control
	{
		// The search is recursive, and Single throws if the name is missing or repeated.
		return (T)root.Controls.Find(name, true).Single();
	}

	public static BlastFurnaceControl Furnace(Form f)
	{
		return Find<BlastFurnaceControl>(f, "bfControl");
	}

	public static ToolStripItem Tool(BlastFurnaceControl c, string name)
	{
		return Find<ToolStrip>(c, "toolStrip").Items[name];
	}

	// Ширина рисунка (без легенды): ось печи посередине
	public static int PictureWidth(BlastFurnaceControl c)
	{
		return Find<Panel>(c, "panel1").ClientRectangle.Width;
	}

	// Изображение, сохранённое элементом в PNG
	public static Bitmap Image(BlastFurnaceControl c)
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
		c.SaveToFile(path);
		// The bitmap is built from bytes in memory, so the file is not locked and can be deleted
		// at once.
		Bitmap b = new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
		File.Delete(path);
		return b;
	}

	// Точки изображения заданного цвета
	public static List<Point> Points(Bitmap b, Color col)
	{
		// Locking as 32bppArgb makes each pixel one int comparable with ToArgb.
		BitmapData d = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		int[] px = new int[d.Stride / 4 * b.Height];
		System.Runtime.InteropServices.Marshal.Copy(d.Scan0, px, 0, px.Length);
		b.UnlockBits(d);
		List<Point> res = new List<Point>();
		for (int y = 0; y < b.Height; y++)
			for (int x = 0; x < b.Width; x++)
				if (px[y * d.Stride / 4 + x] == col.ToArgb()) res.Add(new Point(x, y));
		return res;
	}

	// Точки заданного цвета на рисунке печи, без легенды справа
	public static List<Point> Picture(Bitmap b, BlastFurnaceControl c, Color col)
	{
		return Points(b, col).Where(p => p.X < PictureWidth(c)).ToList();
	}

	// Отвечает по очереди на модальные окна, которые открывает действие; лишние закрывает
	public static List<Form> Answer(Action open, params Action<Form>[] answers)
	{
		List<Form> seen = new List<Form>();
		// The timer ticks on the UI thread while open() sits in a modal loop. Each tick takes the
		// newest modal form not yet seen, gives it the next answer in order, and closes any form
		// beyond the answers given.
		Timer t = new Timer();
		t.Interval = 100;
		t.Tick += delegate
		{
			Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal && !seen.Contains(o));
			if (f == null) return;
			seen.Add(f);
			if (seen.Count <= answers.Length) answers[seen.Count - 1](f);
			else f.Close();
		};
		t.Start();
		try { open(); }
		finally { t.Dispose(); }
		return seen;
	}
}

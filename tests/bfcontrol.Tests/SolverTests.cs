/*
 * Tests the BF_GasDynam solver both directly (Run) and through the main window's calculate button.
 * Solver arrays are indexed from 1, with active cells i = 1..ik[j] in rows j = 1..jk. Stream-line
 * arrays in FlowLinesDiagram are indexed from 0. Checks cover the convergence message in
 * output[0], the gas balance over shaft rows, temperature bounds, the cohesive zone and the end of
 * stream-line drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BlastFurnaceGraphics;
using GazDynam;
using Xunit;

// Расчёт газодинамики (BF_GasDynam) и его линии тока в главном окне
public class SolverTests
{
	/// <summary>
	/// jk serves as the last row, the throat, in every row loop.
	/// </summary>
	const int ir = BF_GasDynam.ir, jk = BF_GasDynam.jk;

	// Строки шахты: от распара до колошника
	static readonly int[] Shaft = Enumerable.Range(30, 11).ToArray();

	/// <summary>
	/// Parameters are applied before Calculate so that they affect the result; the solver is
	/// returned for inspection of its arrays.
	/// </summary>
	static BF_GasDynam Run(Action<BF_GasDynam> set)
	{
		BF_GasDynam g = new BF_GasDynam();
		set(g);
		g.Calculate();
		return g;
	}

	/// <summary>
	/// Only cells up to ik[j] in each row are checked, since cells beyond it are not part of the
	/// profile.
	/// </summary>
	static void NoNaNInActiveCells(BF_GasDynam g)
	{
		for (int j = 1; j <= jk; j++)
			for (int i = 1; i <= g.ik[j]; i++)
				foreach (double[,] a in new[] { g.ps, g.om, g.vr, g.vz, g.pg, g.tg, g.tm, g.ro })
					Assert.False(double.IsNaN(a[i, j]) || double.IsInfinity(a[i, j]), "ячейка " + i + "," + j);
	}

	[Fact]
	public void Calculate_FromWindow_ShowsResultAndStreamLinesFromThroatToTuyeres()
	{
		using (MainForm f = Ui.Open())
		{
			BlastFurnaceControl c = Ui.Furnace(f);
			Button calc = Ui.Find<Button>(f, "btnCalc");
			int axis = Ui.PictureWidth(c) / 2;
			List<Point> before = Ui.Picture(Ui.Image(c), c, Color.Black);
			int top = before.Min(p => p.Y), bottom = before.Max(p => p.Y), third = (bottom - top) / 3;

			calc.PerformClick();
			DateTime end = DateTime.Now.AddMinutes(2);
			// The calculation runs while the button is disabled; messages are pumped until it is
			// enabled again, for at most two minutes.
			while (!calc.Enabled && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }

			BF_GasDynam g = (BF_GasDynam)Ui.Find<PropertyGrid>(f, "propertyGrid1").SelectedObject;
			string[] lines = Ui.Find<TextBox>(f, "txtOutput").Lines;
			Assert.StartsWith("Расчет сошелся", lines[0]);
			Assert.Equal(g.output, lines);
			Assert.Equal(100, Ui.Find<ProgressBar>(f, "progressBar1").Value);
			FlowLinesDiagram d = Assert.Single(c.GetFlowLineDiagrams());
			Assert.Equal("Линии тока газа", d.Name);
			// Radii and heights use the same index in diagram and solver, but velocities shift by
			// one: d.vy[3,30] holds vz[4,31]. Axial velocity is drawn vertically and radial
			// velocity horizontally.
			Assert.Equal((float)g.GetR(3), d.x[3]);
			Assert.Equal((float)g.GetZ(30), d.y[30]);
			Assert.Equal((float)g.vz[4, 31], d.vy[3, 30]);
			Assert.Equal((float)g.vr[4, 31], d.vx[3, 30]);

			// новые линии в верхней и нижней трети печи, по обе стороны оси
			List<Point> after = Ui.Picture(Ui.Image(c), c, Color.Black);
			Func<List<Point>, int, int, bool, int> count = (pts, y0, y1, left) => pts.Count(p => p.Y >= y0 && p.Y < y1 && (p.X < axis) == left);
			foreach (bool left in new[] { true, false })
			{
				// Each side must gain more than 200 black pixels in both the upper and the lower
				// third.
				Assert.True(count(after, top, top + third, left) > count(before, top, top + third, left) + 200);
				Assert.True(count(after, bottom - third, bottom, left) > count(before, bottom - third, bottom, left) + 200);
			}
		}
	}

	[Fact]
	public void Calculate_DefaultFurnace_KeepsGasFluxAndTemperatureBounds()
	{
		BF_GasDynam g = Run(x => { });
		Assert.Equal(1d, g.progress);
		Assert.StartsWith("Расчет сошелся", g.output[0]);
		NoNaNInActiveCells(g);
		foreach (int j in Shaft)
		{
			// расход газа через сечение шахты равен расходу дутья
			double flux = 0;
			for (int i = 2; i <= g.ik[j]; i++)
			{
				// The loop sums (a + b) times Δr over r·ρ·ε·vz, the trapezoid rule without its
				// factor of one half. The test expects it within 2% of 1 in every shaft row.
				double a = g.r[i - 1] * g.ro[i - 1, j] * g.eps[i - 1, j] * g.vz[i - 1, j], b = g.r[i] * g.ro[i, j] * g.eps[i, j] * g.vz[i, j];
				flux += (a + b) * (g.r[i] - g.r[i - 1]);
			}
			Assert.InRange(flux, 0.98, 1.02);
			for (int i = 1; i <= g.ik[j]; i++) Assert.True(g.vz[i, j] > 0);
		}
		for (int j = 1; j <= jk; j++)
			for (int i = 1; i <= g.ik[j]; i++)
			{
				// Temperatures are stored as T·273 - 273 in °C, so 1.0 means 0 °C and 5.0 means
				// 1092 °C. Gas must stay at or above TM0 and solids at or below TG0, within 1e-6.
				Assert.True(g.tg[i, j] * 273 - 273 >= g.TM0 - 1e-6);
				Assert.True(g.tm[i, j] * 273 - 273 <= g.TG0 + 1e-6);
			}
		double topGas = Enumerable.Range(1, g.ik[jk]).Average(i => g.tg[i, jk]) * 273 - 273;
		// The top gas temperature is the average over the throat row, and it must appear in
		// output[1] rounded to whole degrees.
		Assert.Contains(topGas.ToString("F0"), g.output[1]);
		Assert.True(topGas < 0.2 * g.TG0);
	}

	[Fact]
	public void Calculate_ChangedBlastOrTuyereHeight_GivesOtherNumbers()
	{
		string[] basic = Run(x => { }).output;
		// Skip(1) drops the convergence line, so only the result lines are compared.
		Assert.NotEqual(basic.Skip(1), Run(x => x.Q0 = 120).output.Skip(1));
		Assert.NotEqual(basic.Skip(1), Run(x => x.HF = 1.2).output.Skip(1));
	}

	[Fact]
	public void Calculate_CohesiveZone_HasDenseCellsAndConverges()
	{
		BF_GasDynam g = Run(x => { x.UseKog = true; x.rkog = 3; x.zkog = 10; x.dlkog = 2; x.dz1 = x.dz2 = 0.5; });
		Assert.StartsWith("Расчет сошелся", g.output[0]);
		// Some active cell must hold a porosity of exactly 0.2, the value the test takes as dense.
		Assert.Contains(Enumerable.Range(1, jk).SelectMany(j => Enumerable.Range(1, g.ik[j]).Select(i => g.eps[i, j])), e => e == 0.2);
		NoNaNInActiveCells(g);
	}

	[Fact]
	public void StreamLine_DrawLine_InItsColourAndWidthInsideRectangle_EndsOnReversingField()
	{
		FlowLinesDiagram d = new FlowLinesDiagram(7, 7);
		// A 7 by 7 grid with x = y = i and vy = 1 everywhere gives uniform vertical flow.
		for (int i = 0; i < 7; i++) { d.x[i] = i; d.y[i] = i; }
		for (int i = 0; i < 7; i++) for (int j = 0; j < 7; j++) d.vy[i, j] = 1;
		d.LineColor = Color.Red; d.LineWidth = 3;
		// линия своего цвета и толщины, внутри прямоугольника, верх которого не в нуле
		Rectangle rect = new Rectangle(0, 100, 300, 100);
		Bitmap b = new Bitmap(300, 300);
		using (Graphics g = Graphics.FromImage(b)) d.DrawLine(g, rect, 3, 0, true);
		List<Point> red = Ui.Points(b, Color.Red);
		Assert.NotEmpty(red);
		// At least 3 distinct X values show that the line width of 3 is applied.
		Assert.True(red.Select(p => p.X).Distinct().Count() >= 3);
		Assert.All(red, p => Assert.InRange(p.Y, rect.Top, rect.Bottom));

		// скорость меняет знак между соседними строками: построение линии заканчивается
		for (int i = 0; i < 7; i++) for (int j = 0; j < 7; j++) d.vy[i, j] = j % 2 == 0 ? 1 : -1;
		// With vy alternating sign between rows, drawing runs on a worker task with a 10 s limit,
		// so a line that never ends fails the test instead of hanging it.
		Task t = Task.Run(() => { using (Graphics g = Graphics.FromImage(new Bitmap(300, 300))) d.DrawLine(g, rect, 3, 0, true); });
		Assert.True(t.Wait(10000));
	}
}

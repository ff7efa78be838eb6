/*
 * Binds one gas-dynamics solver to a property grid, draws the furnace profile from its parameters
 * and runs the calculation on a background worker. The profile is redrawn after every edit in the
 * grid. Pressing the button locks the inputs and starts a timer that polls the solver's progress.
 * On completion the form shows the solver's output text and draws flow lines from its velocity
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BlastFurnaceGraphics;

namespace GazDynam
{
	/// <summary>
	/// Главное окно: параметры решателя, профиль печи и линии тока газа
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The only solver instance: the grid edits it, the worker computes on it, and the timer
		/// reads its progress.
		/// </summary>
		private BF_GasDynam gd;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Panel panelCalc;
		private System.Windows.Forms.Button btnCalc;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private BlastFurnaceGraphics.BlastFurnaceControl bfControl;
		
		public MainForm()
		{
			InitializeComponent();
			gd=new BF_GasDynam();
			propertyGrid1.SelectedObject=gd;
			bfControl.SetGeometry(GetGeometry(gd));
		}
		
		//геометрия печи по профилю решателя (диаметры - удвоенные радиусы, фурмы от верха горна)
		private static BlastFurnaceGeometry GetGeometry(BF_GasDynam g)
		{
			BlastFurnaceGeometry geom=new BlastFurnaceGeometry();
			geom.D_Kolosh=2*g.RK; geom.D_Rasp=2*g.RR; geom.D_Hearth=2*g.RG;
			geom.H_Kolosh=g.HK; geom.H_Shaft=g.HH; geom.H_Rasp=g.HR; geom.H_Zapl=g.HZ; geom.H_Hearth=g.HG;
			// Example: with HG=3 and HF=2.5 this gives 0.5.
			geom.h_furm=g.HG-g.HF;
			return geom;
		}
		
		//линии тока газа по рассчитанному полю скоростей
		private static FlowLinesDiagram GetFlowLines(BF_GasDynam g)
		{
			FlowLinesDiagram d=new FlowLinesDiagram(BF_GasDynam.ir,BF_GasDynam.jk);
			for(int i=0;i<BF_GasDynam.ir;i++) d.x[i]=(float)g.GetR(i);
			for(int j=0;j<BF_GasDynam.jk;j++) d.y[j]=(float)g.GetZ(j);
			for(int i=0;i<BF_GasDynam.ir;i++)
				for(int j=0;j<BF_GasDynam.jk;j++)
			{
				// Solver cell (i+1, j+1) fills diagram cell (i, j), so solver index 0 is never
				// read.
				d.vx[i,j]=(float)g.vr[i+1,j+1];
				d.vy[i,j]=(float)g.vz[i+1,j+1];
			}
			d.Name="Линии тока газа";
			return d;
		}
		
		private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Any edited property redraws the whole profile, even one that does not change the
			// geometry.
			bfControl.SetGeometry(GetGeometry(gd));
		}
		
		private void btnCalc_Click(object sender, EventArgs e)
		{
			// Inputs stay disabled until the worker completes, so the grid cannot change gd while
			// Calculate runs on another thread.
			btnCalc.Enabled=false;
			propertyGrid1.Enabled=false;
			progressBar1.Value=0;
			timer1.Start();
			backgroundWorker1.RunWorkerAsync();
		}
		
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			gd.Calculate();
		}
		
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			timer1.Stop();
			// On failure the old flow lines remain and the bar keeps its last polled value.
			if(e.Error!=null) txtOutput.Text=e.Error.Message;
			else
			{
				progressBar1.Value=progressBar1.Maximum;
				txtOutput.Lines=gd.output;
				bfControl.SetGeometry(GetGeometry(gd));
				bfControl.SetFlowLineDiagrams(new List<FlowLinesDiagram>{GetFlowLines(gd)});
			}
			btnCalc.Enabled=true;
			propertyGrid1.Enabled=true;
		}
		
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Maps the progress fraction onto the bar. For example, 0.5 with a Maximum of 100
			// gives 50.
			progressBar1.Value=(int)(gd.progress*progressBar1.Maximum);
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null) components.Dispose();
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.panelCalc = new System.Windows.Forms.Panel();
			this.btnCalc = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.bfControl = new BlastFurnaceGraphics.BlastFurnaceControl();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panelCalc.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.propertyGrid1);
			this.splitContainer1.Panel1.Controls.Add(this.panelCalc);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.bfControl);
			this.splitContainer1.Size = new System.Drawing.Size(984, 661);
			this.splitContainer1.SplitterDistance = 320;
			this.splitContainer1.TabIndex = 0;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(320, 531);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// panelCalc
			// 
			this.panelCalc.Controls.Add(this.btnCalc);
			this.panelCalc.Controls.Add(this.progressBar1);
			this.panelCalc.Controls.Add(this.txtOutput);
			this.panelCalc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelCalc.Location = new System.Drawing.Point(0, 531);
			this.panelCalc.Name = "panelCalc";
			this.panelCalc.Size = new System.Drawing.Size(320, 130);
			this.panelCalc.TabIndex = 1;
			// 
			// btnCalc
			// 
			this.btnCalc.Location = new System.Drawing.Point(3, 3);
			this.btnCalc.Name = "btnCalc";
			this.btnCalc.Size = new System.Drawing.Size(90, 23);
			this.btnCalc.TabIndex = 0;
			this.btnCalc.Text = "Расчёт";
			this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(99, 3);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(218, 23);
			this.progressBar1.TabIndex = 1;
			// 
			// txtOutput
			// 
			this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtOutput.Location = new System.Drawing.Point(3, 32);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutput.Size = new System.Drawing.Size(314, 95);
			this.txtOutput.TabIndex = 2;
			// 
			// bfControl
			// 
			this.bfControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bfControl.Location = new System.Drawing.Point(0, 0);
			this.bfControl.Name = "bfControl";
			this.bfControl.Size = new System.Drawing.Size(660, 661);
			this.bfControl.TabIndex = 0;
			// 
			// timer1
			// 
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(984, 661);
			this.Controls.Add(this.splitContainer1);
			this.Name = "MainForm";
			this.Text = "Газодинамика доменной печи";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panelCalc.ResumeLayout(false);
			this.panelCalc.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * Computes a steady axisymmetric model of gas flowing up through a packed bed of descending lump
 * material in a vertical shaft, whose profile, blast and charge come from the public properties.
 * Calculate drives the run: SETKA1 builds an r–z grid scaled by RG with one wall column ik[j] per
 * row, POROZ1 or POROZ1_KOG fills porosity, and PSIM and VELM1 fix the material flow once. Up to
 * 30 outer passes then alternate relaxed sweeps for gas stream function and vorticity, pressure,
 * and gas and material temperature. Each coefficient routine (PSKF1, Omkf1, PGKF1, TGKF1, TMKF1)
 * fills the shared arrays ae, aw, an, ass, d for the solver that follows it, so each pair must
 * keep that order.
 */
using System;
using System.ComponentModel;


namespace GazDynam
{
	/// <summary>
	/// Arrays are used 1-based with index 0 unused. In row j the cells run from the axis i=1 to the
	/// wall node i=ik[j], and the interior sweeps cover only i=2..ik[j]-1.
	/// </summary>
	public class BF_GasDynam
	{
		//основные константы
		public const int ir=18;//макcимальный размер массива по горизонтали
		public const int jk=42;//макcимальный размер массива по вертикали
		//вспомогательные константы, важные для программы
		const int ih=6, ig=12, jg=20, jz=26, jr=29, jh=41;
		/// <summary>
		/// SETKA1 pins the profile breakpoints to fixed indices: radius rk at column ih, radius 1
		/// (the rg scale) at ig, and rr at ir. Heights hg, +hz, +hr, +hh and +hk fall on rows jg,
		/// jz, jr, jh and jk. Rows jfn..jfv span the tuyere diameter around row jf. ig also serves
		/// as a row index and equals jfn.
		/// </summary>
		public const int jf=14, jfn=12, jfv=16;
		//номера основных рядов СЕТКИ (только для узлов, в которых ВЕКТОРНЫЕ ФУНКЦИИ определены!)

		//Здесь описываются координаты узлов сетки
		public double[] r, z;
		//массив, который содержит номера активных ячеек в строке
		public int[] ik;
		//Основные параметры потока, распределенные по объему
		public double[,] eps, lmd, ps, om, vr, vz, ro, mu, tg, tm, rom, pg, vrm, vzm, psm;
		
		/// <summary>
		/// Slope angles of the sloped wall between rows jg and jz (alf) and between rows jr and jh
		/// (bet), set by SETKA1 and used to weight wall-node interpolation in every solver.
		/// </summary>
		double alf, bet;
		/// <summary>
		/// Scales computed in Calculate from v0 and rg: re divides the viscous terms, eu scales
		/// pressure against dynamic head, pek scales heat exchange, and f is the bed surface term.
		/// </summary>
		double re, eu, pe, pek, f;
		
		//массивы коэффициентов, относящихся к основным функциям, определенным в соответствующих ячейках (влияют на поведение невязки и скорость прихода к установившемуся режиму)
		double[,] ae, aw, an, ass, d;
		
		//высов фурм
		public double bf;
		
		public bool UseKog;
		/// <summary>
		/// Given in metres; Calculate divides them by rg into the _1 copies, and POROZ1_KOG
		/// receives only those copies, and only when UseKog is true.
		/// </summary>
		public double rkog, zkog, dlkog;
		public double rkog_1, zkog_1, dlkog_1;
		//данные в разделе SETKA1
		//radial
		[Category("Профиль"),Browsable(true),DisplayName("Радиус колошника, м")]
		public double RK{get{return rk;}set{rk=value;}}public double rk=4.45;
		[Category("Профиль"),Browsable(true),DisplayName("Радиус распара, м")]
		public double RR{get{return rr;}set{rr=value;}}public double rr=6.55;
		[Category("Профиль"),Browsable(true),DisplayName("Радиус горна, м")]
		public double RG{get{return rg;}set{rg=value;}}public double rg=6d;
		//height
		[Category("Профиль"),Browsable(true),DisplayName("Высота колошника, м")]
		public double HK{get{return hk;}set{hk=value;}}public double hk=2.5;
		[Category("Профиль"),Browsable(true),DisplayName("Высота шахты, м")]
		public double HH{get{return hh;}set{hh=value;}}public double hh=19.6;
		[Category("Профиль"),Browsable(true),DisplayName("Высота распара, м")]
		public double HR{get{return hr;}set{hr=value;}}public double hr=2.3;
		[Category("Профиль"),Browsable(true),DisplayName("Высота заплечиков, м")]
		public double HZ{get{return hz;}set{hz=value;}}public double hz=3.4;
		[Category("Профиль"),Browsable(true),DisplayName("Высота горна, м")]
		public double HG{get{return hg;}set{hg=value;}}public double hg=2.2;
		//tuyeres
		[Category("Фурмы"),Browsable(true),DisplayName("Высота фурм, м"),Description("")]
		public double HF{get{return hf;}set{hf=value;}}public double hf=1.5;
		[Category("Фурмы"),Browsable(true),DisplayName("Диаметр фурм, м")]
		public double DF{get{return df;}set{df=value;}}public double df=0.18;
		[Category("Фурмы"),Browsable(true),DisplayName("Высов фурм, м")]
		public double BF{get{return bf;}set{bf=value;}}
		[Category("Фурмы"),Browsable(true),DisplayName("Количество фурм")]
		public int NF{get{return nf;}set{nf=value;}}public int nf=28;
		//дутье
		[Category("Дутье"),Browsable(true),DisplayName("Расход дутья, м3/с"),Description("Расход дутья на все фурмы")]
		public double Q0{get{return q0;}set{q0=value;}}public double q0=90d;
		[Category("Дутье"),Browsable(true),DisplayName("Давление дутья, Па")]
		public double P0{get{return p0;}set{p0=value;}}public double p0=400000d;
		
		//границы макроконтрольных объемов
		public double dz1=1d, dz2=1d, dz3=1d, dz4=1d, dz5=1d;
		//характерный размер
		public double dl=1.25d;
		/// <summary>
		/// Multiplies dl to give the vertical extent of the void zone that POROZ1 opens around row
		/// jf: 15% of that extent lies below row jf and 85% above it.
		/// </summary>
		public double akf=1.2d;
	    //параметры блока расчета скорости газа
		public double dpsi=0.0025d;
		public double dom=0.005d;
		public double dpg=0.001d;
		public double dtg=0.001d;
		
		public double progress=0d;
		public string[] output=new string[10];
		
		[Category("Температура"),Browsable(true),DisplayName("Температура газа в фурменном очаге"),Description("Температура газа после всей теплогенерации, в гр. Цельсия")]
		public double TG0{get{return tg0;}set{tg0=value;}}public double tg0=1900d;
		[Category("Температура"),Browsable(true),DisplayName("Температура материала на колошнике"),Description("Начальная температура материала, в гр. Цельсия")]
		public double TM0{get{return tm0;}set{tm0=value;}}public double tm0=100d;
		[Category("Шихта"),Browsable(true),DisplayName("Расход материала, кг/с"),Description("Средний по времени расход загружаемой шихты")]
		public double QM{get{return qm;}set{qm=value;}}public double qm=200d;
		[Category("Шихта"),Browsable(true),DisplayName("Диаметр куска, м"),Description("Средний диаметр куска среди всех материалов шихты")]
		public double DK{get{return dk;}set{dk=value;}}public double dk=0.03d;
		[Category("Шихта"),Browsable(true),DisplayName("Коэффициент формы куска"),Description("Средний коэффициент формы куска среди всех материалов шихты")]
		public double Form{get{return form;}set{form=value;}}public double form=0.9d;
		
		public double ro0=1.293, mu0=1.708e-05, lmd0=0.0244, cv0=1002d;//физические свойства окружающей среды в стандартных условиях
		public double rom0=1500d;//плотность материала среднего
		
		//ключевые параметры программы, которые меняются автоматически при каждом вычислении и ВЛИЯЮТ на вычисления
		public double tg0_1=1900d, tm0_1=100d, p0_1=400000d, dk_1=0.03d, rom0_1=1500d, dl_1=1.25d,
			   hf_1=1.5d,df_1=0.18d;
		
		public BF_GasDynam()
		{
			Reset();
		}
		
		/// <summary>
		/// Reallocates every field array to zeros and clears progress and output, then snapshots
		/// the inputs into the _1 copies. Calculate then overwrites dk_1, dl_1 and the rkog_1 group
		/// with values scaled by rg, and SETKA1 does the same for hf_1 and df_1.
		/// </summary>
		public void Reset()
		{
			progress=0d;
			
			output=new string[10];
			//Здесь описываются координаты узлов сетки
			r=new double[ir+1];//радиальная (горизонтальная) координата
			z=new double[jk+1];//вертикальная координата
			ik=new int[jk+1];
			//Основные параметры потока, распределенные по объему
			ro=new double[ir+1,jk+1];//плотность продуктов реакции
			mu=new double[ir+1,jk+1];//вязкость
			tg=new double[ir+1,jk+1]; tm=new double[ir+1,jk+1];//температуры
			//приведенные параметры всех фаз
			eps=new double[ir+1,jk+1];//пористость
			rom=new double[ir+1,jk+1];//плотность
			pg=new double[ir+1,jk+1];//сила давления
			lmd=new double[ir+1,jk+1];//теплопроводность
			ps=new double[ir+1,jk+1];//функция тока
			om=new double[ir+1,jk+1];//вихрь скорости
			vr=new double[ir+1,jk+1];//скорость газа проекция на r
			vz=new double[ir+1,jk+1];//скорость газа проекция на z
			vrm=new double[ir+1,jk+1];//скорость материала проекция на r
			vzm=new double[ir+1,jk+1];//скорость материала проекция на z
			psm=new double[ir+1,jk+1];//функция тока материала
			//массивы коэффициентов, относящихся к основным функциям, определенным в соответствующих ячейках (влияют на поведение невязки и скорость прихода к установившемуся режиму)
			ae=new double[ir,jk]; aw=new double[ir,jk]; an=new double[ir,jk]; ass=new double[ir,jk]; d=new double[ir,jk];
			//ВАЖНО!!
			tg0_1=tg0; tm0_1=tm0; p0_1=p0; dk_1=dk; rom0_1=rom0; dl_1=dl;
			rkog_1=rkog; zkog_1=zkog; dlkog_1=dlkog;
			hf_1=hf; df_1=df;
		}
		
		/// <summary>
		/// Takes a zero-based index and returns the dimensional radius r[i+1]*rg. Indices below 0
		/// give -1, and indices past the end give +infinity. For example, GetR(11) reads r[12]=1
		/// and returns rg.
		/// </summary>
		public double GetR(int i)
		{i++; if(i<1) return -1; if(i>=r.Length) return double.PositiveInfinity;
		return r[i]*rg;}
		
		public double GetZ(int j)
		{j++; if(j<1) return -1; if(j>=z.Length) return double.PositiveInfinity;
		return z[j]*rg;}
		
		//расчет газодинамики печи: сетка, порозность, сход шихты, газ, давление, температуры
		public void Calculate()
		{
			int i,j,it,pass;
			const int npass=30, nit=3000;
			double dltps,dltom,dltpg,dlttg,dlttm,dlt=1d;
			Reset();
			// Builds r, z, ik, alf and bet. All later steps index through ik, so this must come
			// before porosity and the field setup.
			SETKA1(rr,rk,rg,hk,hh,hr,hz,hg,bf);
			//размеры в долях радиуса горна
			dk_1=dk/rg; dl_1=dl/rg;
			rkog_1=rkog/rg; zkog_1=zkog/rg; dlkog_1=dlkog/rg;
			//порозность слоя
			if(UseKog) POROZ1_KOG(dl_1,akf,rkog_1,zkog_1,dlkog_1);
			else POROZ1(dl_1,akf);
			//масштабы и критерии подобия
			double v0=q0/(Math.PI*rg*rg);
			// With the defaults q0=90 and rg=6, v0 = 90/(π·36) ≈ 0.80, the superficial velocity
			// over the hearth section. That gives re ≈ 3.6e5, eu ≈ 4.9e5 and pek ≈ 2.5e5.
			re=ro0*v0*rg/mu0;
			eu=p0/(ro0*v0*v0);
			pek=ro0*cv0*v0*rg/lmd0;
			// Uses the dimensional dk and a fixed porosity of 0.4, the bed value POROZ1 assigns.
			// The defaults give 6·0.6·36/(0.03²·0.9) ≈ 1.6e5.
			f=6d*(1d-0.4d)*rg*rg/(dk*dk*form);
			// Charge flow scaled by the same section and v0. The defaults give
			// 200/(1500·113.1·0.80) ≈ 0.0015, the factor VELM1 applies to the psm derivatives.
			double X=qm/(rom0*Math.PI*rg*rg*v0);//расход шихты
			//начальные поля (давление в долях p0, температуры в долях 273 К)
			double tgf=(tg0+273d)/273d, tmk=(tm0+273d)/273d;
			for(j=1;j<=jk;j++)
				for(i=1;i<=ir;i++)
			{
				pg[i,j]=1d; tg[i,j]=tgf; tm[i,j]=tmk;
				// Density relative to ro0 is the pressure in atmospheres (p0/101325 ≈ 3.95)
				// divided by the relative temperature, so the starting value is ≈ 0.50. Viscosity
				// goes as T^0.7.
				ro[i,j]=pg[i,j]*(p0/101325d)/tg[i,j];
				mu[i,j]=Math.Pow(tg[i,j],0.7);
				rom[i,j]=rom0/ro0;
				// Below the tuyere top row the gas stream function starts at 1. Above it, it falls
				// from 1 on the axis to 0 at the wall node, matching the values Grusl1 fixes on
				// those boundaries.
				if(j>=jfv) ps[i,j]=1d-Math.Pow(r[i]/r[ik[j]],2);
				else ps[i,j]=1d;
				om[i,j]=0; vr[i,j]=0; vz[i,j]=0;
			}
			//сход шихты
			PSIM();
			// The material velocities are computed once here and never updated, so the outer
			// passes move only the gas, pressure and temperatures.
			VELM1(X);
			//скорость дутья в фурмах
			double vf0=4d/(nf*df_1*df_1*ro[ik[jf],jf]);
			// Grusl1 runs before and after VELG1 because VELG1 recomputes some boundary
			// velocities, such as the top-row and sloped-wall vr, that Grusl1 must reimpose.
			Grusl1(vf0);
			VELG1();
			Grusl1(vf0);
			double[,] tgp=new double[ir+1,jk+1], pgp=new double[ir+1,jk+1];
			pass=0;
			// Outer passes stop after npass passes or once the largest relative change of tg and
			// pg in a pass drops below 1e-3.
			while(pass<npass && dlt>=1e-3)
			{
				pass++;
				Array.Copy(tg,tgp,tg.Length); Array.Copy(pg,pgp,pg.Length);
				//газ: функция тока и вихрь
				for(it=0;it<nit;it++)
				{
					// Each flow sweep rebuilds the stream-function coefficients from the current
					// vorticity, updates ψ, refreshes velocities and boundaries, then does the
					// same for vorticity. It stops when both changes are small or after nit
					// sweeps.
					PSKF1(); PSI1(dz1,out dltps);
					VELG1(); Grusl1(vf0);
					Omkf1(); Omega1(dz2,out dltom);
					if(dltps<dpsi*dz1 && dltom<dom*dz2) break;
				}
				//давление
				PGKF1();
				for(it=0;it<nit;it++)
				{
					Pres(dz3,out dltpg);
					if(dltpg<dpg) break;
				}
				//температуры: шихта на колошнике, газ в фурменном очаге
				for(i=1;i<=ik[jk];i++) tm[i,jk]=tmk;
				for(j=jfn;j<=jfv;j++) {tg[ik[jf],j]=tgf; tm[ik[jf],j]=0.95*tgf;}
				for(it=0;it<nit;it++)
				{
					TGKF1(); TG1(dz4,out dlttg);
					TMKF1(); TM1(dz5,out dlttm);
					if(dlttg<dtg && dlttm<dtg) break;
				}
				//свойства газа по новым температуре и давлению, относительное изменение за проход
				dlt=0;
				for(j=1;j<=jk;j++)
					for(i=1;i<=ir;i++)
				{
					ro[i,j]=pg[i,j]*(p0/101325d)/tg[i,j];
					mu[i,j]=Math.Pow(tg[i,j],0.7);
					// For example, a tg that moves from 7.96 to 7.95 gives a relative change of ≈
					// 1.3e-3, which is enough to force another pass.
					dlt=Math.Max(dlt,Math.Max(Math.Abs((tg[i,j]-tgp[i,j])/tg[i,j]),Math.Abs((pg[i,j]-pgp[i,j])/pg[i,j])));
				}
				progress=(double)pass/npass;
			}
			progress=1d;
			//результат: средние температура и давление газа на колошнике
			double tgk=0, pgk=0;
			for(i=1;i<=ik[jk];i++) {tgk+=tg[i,jk]; pgk+=pg[i,jk];}
			// Averages over the ik[jk] top-row nodes, then converts back: a relative temperature
			// ×273 −273 gives °C, and a relative pressure ×p0 gives Pa.
			tgk=tgk/ik[jk]*273d-273d; pgk=pgk/ik[jk]*p0;
			output=new string[]{
				(dlt<1e-3?"Расчет сошелся, проходов: ":"Расчет не сошелся, проходов: ")+pass,
				"Средняя температура газа на колошнике: "+tgk.ToString("F0")+" °C",
				"Среднее давление газа на колошнике: "+pgk.ToString("F0")+" Па"};
		}
		
		/// <summary>
		/// One relaxed Gauss–Seidel pressure sweep. It first refreshes boundary nodes from their
		/// neighbours, using zero normal gradient on flat faces and distance-weighted blends on
		/// sloped walls and corners. It then updates interior rows 2..jh with the PGKF1
		/// coefficients. dltpg is the largest absolute change.
		/// </summary>
		private void Pres(double dz3, out double dltpg)
		{
			int i,j;
			//координаты
			//i=1..ik(j)
			//j=1..jk
			//метод Гаусса-Зейделя
			//горизонтальные границы
			i=1;
			while(i<=ig) {pg[i,1]=pg[i,2]; i++;}
			j=2;
			while(j<=jr-1)
			{
				if(j<ig || j>jfv)
				if(j<jg || j>jz)
				{
					i=ik[j];
					pg[i,j]=pg[i-1,j];
				}
				j++;
			}
			j=jk;
			while(j<=jk)
			{
				pg[ih,j]=pg[ih-1,j];
				j++;
			}
			//ступень у горна
			if(ik[jf]!=ig)
			{
				// Runs only when a snout pulls ik[jf] inside ig: the step faces above and below
				// the tuyere rows copy the row just outside them.
				i=ik[jf]+1;
				while(i<=ig-1)
				{
					pg[i,ig]=pg[i,ig-1];
					pg[i,jfv]=pg[i,jfv+1];
					i++;
				}
			}
			//тут идут косые границы заплечиков
			double c=Math.Cos(alf);
			double e=Math.Sin(alf);
			double da1, da2, daza;
			j=21;
			while(j<=jg+5)
			{
				i=ik[j];
				da1=(r[i]-r[i-1])*c;
				da2=(z[j+1]-z[j])*e;
				daza=da1/(da1+da2);
				// Blends the node above with the node inward, weighted by projected spacings. With
				// the defaults, Δr≈0.0153, Δz≈0.094 and alf≈81° give daza≈0.026, so the wall value
				// is about 97% of the inward neighbour.
				pg[i,j]=daza*pg[i,j+1]+(1d-daza)*pg[i-1,j];
				j++;
			}
			//верх распара
			double C=Math.Cos(bet);
			double E=Math.Sin(bet);
			j=30;
			while(j<=jh-1)
			{
				i=ik[j];
				da2=(r[i]-r[i-1])*C;
				da1=(z[j]-z[j-1])*E;
				daza=da1/(da1+da2);
				// The same blend on the upper sloped wall, from the inward and lower neighbours,
				// with the Δr and Δz roles swapped because this wall narrows upward.
				pg[i,j]=daza*pg[i-1,j]+(1d-daza)*pg[i,j-1];
				j++;
			}
			
			//углы
			// угол ниже заплечиков
			i=ig; j=jg;
			da1=(z[j+1]-z[j])/e;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			pg[i,j]=daza*pg[i,j-1]+(1d-daza)*pg[i+1,j+1];
			
			//верхний угол заплечиков
			i=ir; j=jz;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/e;
			daza=da1/(da1+da2);
			pg[i,j]=daza*pg[i-1,j-1]+(1d-daza)*pg[i,j+1];
			
			//нижний угол распара
			i=ir; j=jr;
			da1=(z[j+1]-z[j])/E;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			pg[i,j]=daza*pg[i,j-1]+(1d-daza)*pg[i-1,j+1];
			
			//верхний угол распара
			i=ih; j=jh;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/E;
			daza=da1/(da1+da2);
			pg[i,j]=daza*pg[i+1,j-1]+(1d-daza)*pg[i,j+1];
			
			//вертикальные границы
			j=1;
			while(j<=jh) {pg[1,j]=pg[2,j]; j++;}
			//верхняя горизонтальная граница
			i=2;
			// If pressure is still falling upward at i=2, the top is linearly extrapolated from
			// rows jk-2 and jk-1, where a1+a2=1. Otherwise it takes the jk-2 value. The whole top
			// row then copies pg[2,jk].
			if(pg[i,jk-1]<=pg[i,jk-2])
			{
				double alf1=z[jk-1]-z[jk-2];
				double a1=(z[jk]-z[jk-2])/alf1;
				double a2=-(z[jk]-z[jk-1])/alf1;
				pg[i,jk]=a1*pg[i,jk-1]+a2*pg[i,jk-2];
			}
			else pg[i,jk]=pg[i,jk-2];
			i=1;
			while(i<=ik[jk]) {pg[i,jk]=pg[2,jk]; i++;}
			
			//остальное
			dltpg=0;
			for(j=2;j<=jh;j++)
			{
				for(i=2;i<=ik[j]-1;i++)
				{
					double w=pg[i,j];
					// dz3=1 gives plain Gauss–Seidel. Neighbours at i-1 and j-1 already carry this
					// sweep's new values.
					pg[i,j]=dz3*(ae[i,j]*pg[i+1,j]+aw[i,j]*pg[i-1,j]+
						an[i,j]*pg[i,j+1]+ass[i,j]*pg[i,j-1]+d[i,j])
						+(1d-dz3)*w;
					double diferp=Math.Abs(w-pg[i,j]);
					dltpg=Math.Max(dltpg,diferp);
				}
			}
		}

		/// <summary>
		/// Sets the gas boundary conditions. ps is 1 on the axis, the bottom and the wall up to row
		/// ig, and 0 on the wall from jfv up, so the tuyere rows carry the whole unit flow.
		/// Velocity components normal to solid faces are zeroed. In the first loops j is the column
		/// and i the row.
		/// </summary>
		private void Grusl1(double vf0)
		{
			int i,j;
			//границы
			//ось
			j=1;
			for(i=1;i<=jk;i++) {ps[j,i]=1; om[j,i]=0; vr[j,i]=0;}
			//правая
			for(i=1;i<=jk;i++)
			{
				j=ik[i];
				if(i<=ig || i>=jfv)
				{
					if(i<=ig) ps[j,i]=1; else ps[j,i]=0;
					vr[j,i]=0;
				}
			}
			//нижняя и верхняя
			for(i=1;i<=ik[2];i++)
			{
				j=1;
				vz[i,j]=0;//нет вертикальной составляющей
				ps[i,j]=1;//функция задается просто
				j=jk;
				vr[i,j]=0;//радиальный вектор нулевой
			}
			// When a snout exists, the step faces at rows jfn and jfv (j steps by 4) are solid:
			// vz=0, and ps takes its side's boundary value.
			if(ik[jf]!=ik[2])
			{
				for(i=ik[jf];i<=ik[2];i++)
				
				for(j=jfn;j<=jfv;j+=4)
				{
					vz[i,j]=0;
					if(j==jfn) ps[i,j]=1;
					else ps[i,j]=0;
				}
			}
			
			//фурмы
			i=ik[jf];
			double daso=re*ro[i,jf]*vf0*df_1/mu[i,jf];//Рейнольдс в фурмах
			double kf=0.29d+0.497d*Math.Log(Math.Pow(daso,0.875)*(z[13]-z[jfn])/df_1);
			vr[i,13]=-vf0*kf/Math.Pow(daso,0.125);
			vr[i,15]=vr[i,13];
			// Inflow has negative vr, pointing toward the axis. Rows 13 and 15 share kf, while row
			// jf puts 0.5·daso^0.875 inside the log.
			vr[i,jf]=-vf0*(0.29d+0.497d*Math.Log(0.5*Math.Pow(daso,0.875)))/Math.Pow(daso,0.125);
			ps[i,jf]=0.5d;//в тело фурмы функция тока 0.5
			// ps[13] and ps[15] sit symmetrically about the 0.5 of row jf, so the flow splits
			// equally between the lower and upper halves of the opening.
			ps[i,15]=0.5-vf0*(df_1*df_1)*nf*(0.434875d*Math.Log(daso)-0.207d)/(32d*Math.Pow(daso,0.125));//в верхний выход 
			ps[i,13]=1d-ps[i,15];
			om[i,jf]=0;
			om[i,13]=-0.497d*vf0/Math.Pow(daso,0.125)/(z[13]-z[jfn]);
			om[i,15]=-om[i,13];//вихрь обратный в верхнем выходе
			om[i,jfn]=0;
			om[i,jfv]=0;
		}
		
		/// <summary>
		/// One relaxed vorticity sweep with Pres's wall, step and corner rules. The axis is left to
		/// Grusl1, and the interior is swept from the wall inward with i descending. dltom is the
		/// largest absolute change.
		/// </summary>
		private void Omega1(double dz2, out double dltom)
		{
			int i,j;
			//метод Гаусса-Зейделя
			//горизонтальные границы
			i=2;
			while(i<ig)
			{
				om[i,1]=om[i,2];
				i++;
			}
			j=2;
			while(j<=jr-1)
			{
				i=ik[j];
				if(j<ig || j>jfv)
				if(j<jg || j>jz)
				{
					om[i,j]=om[i-1,j];
				}
				j++;
			}
			j=jk;
			while(j<=jk)
			{
				om[ih,j]=om[ih-1,j];
				j++;
			}
			//тут ступень
			if(ik[jf]!=ig)
			{
				i=ik[jf]+1;
				while(i<=ig-1)
				{
					om[i,ig]=om[i,ig-1];
					om[i,jfv]=om[i,jfv+1];
					i++;
				}
			}
			//тут идут косые границы заплечиков
			double c=Math.Cos(alf);
			double e=Math.Sin(alf);
			double da1, da2, daza;
			j=21;
			while(j<=jg+5)
			{
				i=ik[j];
				da1=(r[i]-r[i-1])*c;
				da2=(z[j+1]-z[j])*e;
				daza=da1/(da1+da2);
				om[i,j]=daza*om[i,j+1]+(1d-daza)*om[i-1,j];
				j++;
			}
			//верх распара
			double C=Math.Cos(bet);
			double E=Math.Sin(bet);
			j=30;
			while(j<=jh-1)
			{
				i=ik[j];
				da2=(r[i]-r[i-1])*C;
				da1=(z[j]-z[j-1])*E;
				daza=da1/(da1+da2);
				om[i,j]=daza*om[i-1,j]+(1d-daza)*om[i,j-1];
				j++;
			}
			
			//углы теперь
			// угол ниже заплечиков
			i=ig; j=jg;
			da1=(z[j+1]-z[j])/e;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			om[i,j]=daza*om[i,j-1]+(1d-daza)*om[i+1,j+1];
			
			//верхний угол заплечиков
			i=ir; j=jz;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/e;
			daza=da1/(da1+da2);
			om[i,j]=daza*om[i-1,j-1]+(1d-daza)*om[i,j+1];
			
			//нижний угол распара
			i=ir; j=jr;
			da1=(z[j+1]-z[j])/E;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			om[i,j]=daza*om[i,j-1]+(1d-daza)*om[i-1,j+1];
			
			//верхний угол распара
			i=ih; j=jh;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/E;
			daza=da1/(da1+da2);
			om[i,j]=daza*om[i+1,j-1]+(1d-daza)*om[i,j+1];
			
			//остальное тело
			dltom=0;
			for(j=2;j<=jh;j++)
			{
				for(i=ik[j]-1;i>=2;i--)
				{
					double a=om[i,j];
					om[i,j]=dz2*(ae[i,j]*om[i+1,j]+aw[i,j]*om[i-1,j]+
						an[i,j]*om[i,j+1]+ass[i,j]*om[i,j-1]+d[i,j])
						+(1d-dz2)*a;
					double diferom=Math.Abs(a-om[i,j]);
					dltom=Math.Max(dltom,diferom);
				}
			}
		}
		
		/// <summary>
		/// Vorticity coefficients. Upwind convection comes from face velocities. Open cells
		/// (eps&gt;0.9) add viscous diffusion plus viscosity-gradient sources, while bed cells add
		/// packed-bed drag. Dividing by the diagonal aj lets Omega1 apply the stencil as a weighted
		/// average.
		/// </summary>
		private void Omkf1()
		{
			//метод Гаусса-Зейделя
			for(int j=2;j<=jh;j++)
				for(int i=2;i<=ik[j]-1;i++)
			{			
				double c=r[i+1]-r[i-1];
				double e=z[j+1]-z[j-1];
				double g=0.5d*(vr[i+1,j]+vr[i,j]);
				double h=0.5d*(vr[i-1,j]+vr[i,j]);
				double vzu=0.5d*(vz[i,j+1]+vz[i,j]);
				double vzd=0.5d*(vz[i,j-1]+vz[i,j]);
				// l, m, n and o keep only flows entering the cell; for example, l is nonzero only
				// when g<0, that is, when gas arrives across the east face.
				double k=0.5d*eps[i,j]*ro[i,j]*r[i];
				double l=k*e*Math.Max(-g,0);
				double m=k*e*Math.Max(h,0);
				double n=k*c*Math.Max(-vzu,0);
				double o=k*c*Math.Max(vzd,0);
				double ab,ac,ad,q;
				if(eps[i,j]>0.9)
				{
				//вычисляем теперь разности давления
				//1-я зона
					double p=e*(r[i+1]+r[i])*(mu[i+1,j]+mu[i,j])/(8d*re*(r[i+1]-r[i]));
					l=l+p;
				//2-я зона
					p=e*(r[i+1]+r[i])*(mu[i-1,j]+mu[i,j])/(8d*re*(r[i]-r[i-1]));
					m=m+p;
				//3-я зона
					p=c*r[i]*(mu[i,j+1]+mu[i,j])/(4d*re*(z[j+1]-z[j]));
					n=n+p;
				//4-я зона
					p=c*r[i]*(mu[i,j-1]+mu[i,j])/(4d*re*(z[j]-z[j-1]));
					o=o+p;
				//вычислим переносной член
					q=0.5d*mu[i,j]*e*Math.Log((r[i+1]+r[i])/(r[i]+r[i-1]))/re;
				//вычислим перенос из-за rz-компоненты вязкости на верхней границе
					ac=(vr[i+1,j]-vr[i,j])*(mu[i,j+1]-mu[i,j-1]) - e*(vz[i+1,j]-vz[i,j])*(mu[i+1,j]-mu[i,j])/(r[i+1]-r[i]);
					//вычислим перенос из-за rz-компоненты вязкости на нижней границе
					ad=(vr[i,j]-vr[i-1,j])*(mu[i,j+1]-mu[i,j-1]) - e*(vz[i,j]-vz[i-1,j])*(mu[i,j]-mu[i-1,j])/(r[i]-r[i-1]);
					//вычислим перенос из-за zz-компоненты вязкости на верхней границе
					double q1=(vr[i,j+1]-vr[i,j])*(mu[i,j+1]-mu[i,j])/Math.Pow(z[j+1]-z[j],2);
					//вычислим перенос из-за zz-компоненты вязкости на нижней границе
					double q2=(vr[i,j]-vr[i,j-1])*(mu[i,j]-mu[i,j-1])/Math.Pow(z[j]-z[j-1],2);
					//вычислим перенос из-за rr-компоненты вязкости на верхней границе
					double q3=(vz[i,j+1]-vz[i,j])*(mu[i+1,j]-mu[i-1,j])/((z[j+1]-z[j])*c);
					//вычислим перенос из-за rr-компоненты вязкости на нижней границе
					double q4=(vz[i,j]-vz[i,j-1])*(mu[i+1,j]-mu[i-1,j])/((z[j]-z[j-1])*c);
					//теперь все члены
					ab=0.25*(ac*(r[i+1]+r[i])/(r[i+1]-r[i])-ad*(r[i]+r[i-1])/(r[i]-r[i-1])+2*r[i]*c*(q1-q3-q2+q4))/re;
				}
				else//в зоне слоя
				{
					//пересчитываем коэффициенты
					//1-я зона
					ac=(1d-eps[i,j])/(eps[i,j]*dk_1*form);
					// Bed resistance is 150·μ·a²/(re·eps) + 1.75·a·ρ/eps²·|v|, with
					// a=(1-eps)/(eps·dk_1·form), the Ergun viscous and inertial terms. It is
					// evaluated at the node and its four neighbours. The node's own value enters
					// the diagonal through q, and the neighbour differences form the source ab.
					double q1=150d*mu[i,j]*ac*ac/re/eps[i,j];
					double q2=1.75d*ac*ro[i,j]/Math.Pow(eps[i,j],2);
					double q3=Math.Sqrt(Math.Pow(vr[i,j],2)+Math.Pow(vz[i,j],2));
					double ksiom=q1+q2*q3;
					//2-я зона
					ac=(1d-eps[i+1,j])/(eps[i+1,j]*dk_1*form);
					q1=150d*mu[i+1,j]*ac*ac/re/eps[i+1,j];
					q2=1.75d*ac*ro[i+1,j]/Math.Pow(eps[i+1,j],2);
					q3=Math.Sqrt(Math.Pow(vr[i+1,j],2)+Math.Pow(vz[i+1,j],2));
					double ksirom=q1+q2*q3;
					//3-я зона
					ac=(1d-eps[i-1,j])/(eps[i-1,j]*dk_1*form);
					q1=150d*mu[i-1,j]*ac*ac/re/eps[i-1,j];
					q2=1.75d*ac*ro[i-1,j]/Math.Pow(eps[i-1,j],2);
					q3=Math.Sqrt(Math.Pow(vr[i-1,j],2)+Math.Pow(vz[i-1,j],2));
					double ksilom=q1+q2*q3;
					//4-я зона
					ac=(1d-eps[i,j+1])/(eps[i,j+1]*dk_1*form);
					q1=150d*mu[i,j+1]*ac*ac/re/eps[i,j+1];
					q2=1.75d*ac*ro[i,j+1]/Math.Pow(eps[i,j+1],2);
					q3=Math.Sqrt(Math.Pow(vr[i,j+1],2)+Math.Pow(vz[i,j+1],2));
					double ksiup=q1+q2*q3;
					//5-я зона
					ac=(1d-eps[i,j-1])/(eps[i,j-1]*dk_1*form);
					q1=150d*mu[i,j-1]*ac*ac/re/eps[i,j-1];
					q2=1.75d*ac*ro[i,j-1]/Math.Pow(eps[i,j-1],2);
					q3=Math.Sqrt(Math.Pow(vr[i,j-1],2)+Math.Pow(vz[i,j-1],2));
					double ksidown=q1+q2*q3;
					//вычисляем функцию, входящую в правую часть
					q=ksiom*e*(Math.Pow(r[i+1],2)-Math.Pow(r[i-1],2)+2d*r[i]*c)/16d;
					ab=0.25*r[i]*(e*vz[i,j]*(ksirom-ksilom)-c*vr[i,j]*(ksiup-ksidown));
				}
				double aj=l+m+n+o+k*(e*(g-h)+c*(vzu-vzd))+q;
				ae[i,j]=l/aj;
				aw[i,j]=m/aj;
				an[i,j]=n/aj;
				ass[i,j]=o/aj;
				d[i,j]=ab/aj;
			}
		}
		
		/// <summary>
		/// Pressure-equation coefficients. t, u, q1 and q2 are nonuniform second-difference weights
		/// in r (including the 1/r term) and z. The source is built from velocity-gradient products
		/// and a vr² term scaled by 2·eps·ρ/eu, plus the inertial drag term where eps≠1.
		/// </summary>
		private void PGKF1()
		{
			//метод Гаусса-Зейделя
			int i,j;
			
			for(j=2;j<=jh;j++)
				for(i=2;i<=ik[j]-1;i++)
			{
				double c=r[i+1]-r[i-1];
				double e=r[i+1]-r[i];
				double g=r[i]-r[i-1];
				double h=z[j+1]-z[j-1];
				double k=z[j+1]-z[j];
				double l=z[j]-z[j-1];
				// These give ∂f/∂r ≈ m·f[i+1]+n·f[i]+o·f[i-1]. On a uniform step h they reduce to
				// 1/(2h), 0 and -1/(2h); p, q and s do the same in z.
				double m=g/(c*e);
				double n=(e-g)/(g*e);
				double o=-e/(g*c);
				double p=l/(h*k);
				double q=(k-l)/(l*k);
				double s=-k/(l*h);
				double t=(r[i+1]+r[i])/(r[i]*c*e);
				double u=(r[i]+r[i-1])/(r[i]*c*g);
				double q1=2d/(h*k);
				double q2=2d/(l*h);
				double v=t+u+q1+q2;
				double ab;
				if(eps[i,j]==1d) ab=0;
				else
				{
					double ac=(1d-eps[i,j])/(eps[i,j]*dk_1*form);
					double ksi=1.75d*ac*ro[i,j]/Math.Pow(eps[i,j],2);
					double pspk=Math.Sqrt(Math.Pow(vr[i,j],2)+Math.Pow(vz[i,j],2));
					double psrk=Math.Sqrt(Math.Pow(vr[i+1,j],2)+Math.Pow(vz[i+1,j],2));
					double pslk=Math.Sqrt(Math.Pow(vr[i-1,j],2)+Math.Pow(vz[i-1,j],2));
					double pskk=Math.Sqrt(Math.Pow(vr[i,j+1],2)+Math.Pow(vz[i,j+1],2));
					double pssk=Math.Sqrt(Math.Pow(vr[i,j-1],2)+Math.Pow(vz[i,j-1],2));
					ab=ksi/eu*(vr[i,j]*(m*psrk+n*pspk+o*pslk)+vz[i,j]*(p*pskk+q*pspk+s*pssk));
				}
				
				double ad=(m*vz[i+1,j]+n*vz[i,j]+o*vz[i-1,j])*(p*vr[i,j+1]+q*vr[i,j]+s*vr[i,j-1]);
				double af=(m*vr[i+1,j]+n*vr[i,j]+o*vr[i-1,j])*(p*vz[i,j+1]+q*vz[i,j]+s*vz[i,j-1]);
				double ag=2*Math.Pow(vr[i,j],2)*Math.Log((r[i+1]+r[i])/(r[i]+r[i-1]))/(r[i]*c);
				double ah=2d*eps[i,j]*ro[i,j]/eu*(ad-af+ag)+ab;
				//формулы коэффициентов
				ae[i,j]=t/v;
				aw[i,j]=u/v;
				an[i,j]=q1/v;
				ass[i,j]=q2/v;
				d[i,j]=ah/v;
			}
		}
		
		/// <summary>
		/// Sets porosity to 0 outside the wall, 0.4 inside, and 0.4 on the step faces. It then sets
		/// 1 (void) in the band of columns within dl of the tuyere column over the tuyere rows,
		/// extended by trapezoids below and above it.
		/// </summary>
		private void POROZ1(double dl, double akf)
	    {
	        int i, j, ii, jj;
	
	        //ячейки, не являющиеся активными
	        for (j=1; j<=jk; j++)
	            for (i=1; i<=ir ;i++)
	                if (i>ik[j]) eps[i,j]=0.0;
	                else eps[i,j]=0.4;
	
			if (ik[jf]!=ig)
	        	for(i=ik[jf]+1; i<=ig; i++)
	            	{eps[i,ig]=0.4; eps[i,jfv]=0.4;}
	
	        //область холостого слоя
	        double rab=r[ik[jf]]-dl;
	        for (i=ik[jf]; i>=2; i--)
	        {
	            double dz=r[i]-rab;
	            if (dz<0.0) break;
	        }
	        // izz is the first column within dl. With the defaults, rab≈1-0.208=0.792; r[6]≈0.742
	        // is below that, so the loop stops at i=6 and izz=7.
	        int izz=i+1;
	        for (ii=izz; ii<=ik[jf]; ii++)
	            for (jj=ig; jj<=jfv; jj++)
	                eps[ii,jj]=1.0;
	        //donna
	        double dlu=0.3*dl;
	        rab=rab+dlu;
	
	        for (i=ik[jf]; i>=izz; i--)
	        {
	            double dz=r[i]-rab;
	            if (dz<0.0) break;
	        }
	        int ia, iu;//nomera raschetnih yacheek
	        // Shifting rab outward by 0.3·dl picks the tip columns of both trapezoids: iu is the
	        // last column inside rab, and ia=iu+1. The defaults give rab≈0.854, r[7]≈0.812 and
	        // r[8]≈0.868, so iu=7 and ia=8.
	        ia=i+1; iu=i;
	        double asu, asd, zu;
	        asu=akf*dl; asd=asu*0.15; zu=asu-asd;//tolschina sosednego sloya; tolchina dalnego nalivnogo sloya - v dva raza
	        rab=z[jf]-asd;//granica
	        
	        double ral, rap, asa, ase;
	        if (rab<=z[jfn-1])
	        {
	            for (j=jfn-1; j>=2; j--)
	            {
	                double dz=z[j]-rab;
	                if (dz<0.0) break;
	            }
	            int jv;
	            jv=j+1;
	
	            eps[ia,jv]=1.0; eps[iu,jv]=1.0;
	
	            if (jv!=jfn-1)//esli est stroki so skoschenie
	            {
	                // The slopes make the left edge run from r[iu] at rab to r[ik[jf]]-dl at
	                // z[jfn], and the right edge run from r[ia] to r[ik[jf]]. Nodes strictly
	                // between the edges become void.
	                double z1=dl-r[ik[jf]]+r[iu]; double z2=z[jfn]-rab;
	                double ss=z1/z2;
	                double rea=r[ik[jf]]-r[ia];
	                double ssa=rea/z2;
	                for (j=jv+1; j<jfn; j++)
	                    for (i=izz; i<=ik[jf]; i++)
	                    {
	                        ral=(z[j]-rab)*ss;
	                        rap=(z[j]-rab)*ssa;
	                        asa=r[iu]-ral;
	                        ase=r[ia]+rap;
	                        if (r[i]>asa && r[i]<ase)
	                            eps[i,j]=1.0;
	                    }
	            }
	        }
	        // The upper trapezoid mirrors the lower one: it is full width at z[jfv] and narrows to
	        // columns iu and ia at rubu. jn is the last row at or below rubu.
	        double rubu=z[jf]+zu;
	        if (rubu>=z[jfv+1])
	        {
	            for (j=jfv+1; j<=jk; j++)
	            {
	                double dz=z[j]-rubu;
	                if (dz>0.0) break;
	            }
	            int jn=j-1;
	            eps[ia,jn]=1.0;
	            eps[iu,jn]=1.0;
	
	            if (jn!=jfv+1)//zapolnenie schelreza
	            {
	                double z1=dl-r[ik[jf]]+r[iu];
	                double zd=rubu-z[jfv];
	                double ssd=z1/zd;
	                double reb=r[ik[jf]]-r[ia];
	                double ssb=reb/zd;
	                for (j=jfv+1; j<jn; j++)
	                    for (i=izz; i<=ik[jf]; i++)
	                    {
	                        ral=(rubu-z[j])*ssd;
	                        rap=(rubu-z[j])*ssb;
	                        asa=r[iu]-ral;
	                        ase=r[ia]+rap;
	                        if (r[i]>asa && r[i]<ase)
	                            eps[i,j]=1.0;
	                    }
	            }
	        }
	    }
		
		/// <summary>
		/// Sets the same base porosity as POROZ1, without the void band. It then puts eps=0.2 on
		/// every node inside a rectangle centred on (rkog, zkog) in rg units: radially
		/// rkog±dlkog/2, and vertically zkog±dlkog/(2(√2+1)), which is ±0.207·dlkog.
		/// </summary>
		private void POROZ1_KOG(double dl, double akf, double rkog, double zkog, double dlkog)
	    {
	        int i, j;
	
	        //ячейки, не являющиеся активными
	        for (j=1; j<=jk; j++)
	            for (i=1; i<=ir ;i++)
	                if (i>ik[j]) eps[i,j]=0.0;
	                else eps[i,j]=0.4;
	
			if (ik[jf]!=ig)
	        	for(i=ik[jf]+1; i<=ig; i++)
	            	{eps[i,ig]=0.4; eps[i,jfv]=0.4;}
	
	        //область холостого слоя
	        double rab=rkog-dlkog/2d;
	        for (i=ir-1; i>=2; i--)
	        {
	            double dz=r[i]-rab;
	            if (dz<0d) break;
	        }
	        int izz=i+1;
	        rab=rkog+dlkog/2d;
			for (i=izz+1; i<=ir-1; i++)
	        {
	            double dz=r[i]-rab;
	            if (dz>0d) break;
	        }
	        int idd=i-1;
	        rab=zkog+dlkog/(Math.Sqrt(2)+1)/2d;
	        for (j=2; j<=jh; j++)
	        {
	            double dz=z[j]-rab;
	            if (dz>0d) break;
	        }
	        int jb=j-1;
	        rab=zkog-dlkog/(Math.Sqrt(2)+1)/2d;
	        for (j=jb-1; j>=2; j--)
	        {
	            double dz=z[j]-rab;
	            if (dz<0d) break;
	        }
	        int ja=j+1;

	        for (i=izz; i<=idd; i++)
	            for (j=ja; j<=jb; j++)
	                eps[i, j]=0.2;
	    }
		
		/// <summary>
		/// One relaxed stream-function sweep with PSKF1's coefficients. The top row first gets zero
		/// vertical gradient, matching vr=0 at the outlet. dltps is the largest absolute change.
		/// </summary>
		private void PSI1(double dz, out double dltps)
		{
			int i,j;
			//метод Гаусса-Зейделя
			//верхняя граница
			i=2;
			while(i<=ik[jk]-1)
			{
				ps[i,jk]=ps[i,jk-1];
				i++;
			}
			dltps=0;
			//тело
			for(j=2;j<=jh;j++)
			{
				for(i=ik[j]-1;i>=2;i--)
				{
					double a=ps[i,j];
					ps[i,j]=dz*(ae[i,j]*ps[i+1,j]+aw[i,j]*ps[i-1,j]+
						an[i,j]*ps[i,j+1]+ass[i,j]*ps[i,j-1]+d[i,j])
						+(1d-dz)*a;
					double dltpsi=Math.Abs(ps[i,j]-a);
					dltps=Math.Max(dltps,dltpsi);
				}
			}
		}
		
		/// <summary>
		/// Material stream function (r/r_w)², which is 0 on the axis and 1 at the wall, so the
		/// charge flux is proportional to cross-section area. Tuyere rows use the hearth wall
		/// ik[2]=ig, so a snout does not bend the charge flow.
		/// </summary>
		private void PSIM()
		{
			int i,j;
			//координаты
			//i=1..ik(j)
			//j=1..jk
			int ias;
			for(j=1;j<=jk;j++)
			{
				if(j>=ig && j<=jfv) ias=ik[2]; else ias=ik[j];//для фурм
					for(i=1;i<=ias;i++)
				{
					psm[i,j]=Math.Pow(r[i]/r[ias],2);
				}
			}
		}
		
		/// <summary>
		/// Face weights are geometry divided by the face-averaged ρ·eps (products of sums, hence
		/// the factors 4 and 2). The source d couples ψ to the current vorticity om.
		/// </summary>
		private void PSKF1()
		{
			//метод Гаусса-Зейделя
			for(int j=2;j<=jh;j++)
				for(int i=2;i<=ik[j]-1;i++)
			{
				double c=4d*r[i]*(z[j + 1] - z[j-1]);
				double e=(Math.Pow(r[i + 1],2) - Math.Pow(r[i],2)) * (ro[i + 1,j] + ro[i,j]) * (eps[i + 1,j] + eps[i,j]);
				double g=c/e;
				e=(Math.Pow(r[i],2) - Math.Pow(r[i-1],2)) * (ro[i,j] + ro[i-1,j]) * (eps[i,j] + eps[i-1,j]);
				double h=c/e;
				c = 2d*(r[i + 1] - r[i-1]);
				e=(z[j + 1] - z[j]) * (ro[i,j+1] + ro[i,j]) * (eps[i,j+1] + eps[i,j]);
				double i2=c/e;
				e=(z[j] - z[j-1]) * (ro[i,j] + ro[i,j-1]) * (eps[i,j] + eps[i,j-1]);
				double j2=c/e;
				double k=(z[j + 1] - z[j-1]) * (Math.Pow(r[i + 1],2) - Math.Pow(r[i-1],2) + 2d * r[i] * (r[i + 1] - r[i - 1]));
				double l=g + h + i2 + j2;
				ae[i,j]=g/l;
				aw[i,j]=h/l;
				an[i,j]=i2/l;
				ass[i,j]=j2/l;
				d[i,j]=-k * om[i,j]/(8d*l);
			}
			
		}
		
		/// <summary>
		/// Builds the grid in units of rg. Fixed indices hold the profile breakpoints, and
		/// geometric or uniform steps fill the gaps between them. Shaft rows sit where the sloped
		/// wall crosses each column, so the wall passes through nodes. The parameters are value
		/// copies, so normalizing them leaves the fields unchanged.
		/// </summary>
		private void SETKA1(double rr, double rk, double rg, double hk, double hh, double hr, double hz, double hg, double bf )
		{
			//массив r содержит радиальные безразмерные координаты
			//массив z содержит вертикальные безразмерные координаты
			int i,j;
			//нормировка всех высот по rg
			hk/=rg; hh/=rg; hr/=rg; hz/=rg; hg/=rg; rk/=rg; rr/=rg;
			hf_1=hf/rg; df_1=df/rg;
			bf/=rg;
			//радиусы первые
			r[1]=0;
			r[ih]=rk;
			r[ig]=1;
			// With the defaults rk≈0.742 and rr≈1.092: four steps shrinking by 0.8 reach
			// r[5]≈0.651, five more reach r[11]≈0.977, and r[13..17] advance by (rr-1)/6≈0.0153.
			r[ir]=rr;
			//radialnaya koordinata of I-go radial'nogo nomera
			for(i=2;i<=ih-1;i++) r[i]=r[i-1]+rk/3.362*Math.Pow(0.8,i-2);
			//radialnaya koordinata of I-go radial'nogo nomera
			for(i=ih+1;i<=ig-1;i++) r[i]=r[i-1]+(1-rk)/3.689*Math.Pow(0.8,i-(ih+1));
			//radialnaya koordinata of I-go v eartve
			for(i=ig+1;i<=ir-1;i++) r[i]=r[i-1]+(rr-1)/6;
			
			
			//высоты
			z[1]=0;
			z[jg]=hg;
			z[jz]=hg+hz;
			z[jr]=z[jz]+hr;
			z[jh]=z[jr]+hh;
			// Tuyere rows are spaced by df/4 around hf; the defaults give z[12]=0.235, z[14]=0.25
			// and z[16]=0.265. Rows 21..25 step by hz/6, so the lower sloped wall meets columns
			// 13..17 at nodes.
			z[jk]=z[jh]+hk;
			//vertikal koordinata I-go gorizonalnogo nomera fyrmennoi zony
			for(j=ig;j<=jfv;j++) z[j]=hf_1-0.5*df_1+0.25*df_1*(j-ig);
			//vertikal koordinata I-go gorizontal'nogo nomera у горна
			for(j=2;j<=ig-1;j++) z[j]=z[j-1]+z[ig]/6.03*Math.Pow(0.87,j-2);
			//вертикал
			for(j=jfv+1;j<=jg-1;j++) z[j]=z[j-1]+(hg-z[jfv])*Math.Pow(1.8,j-(jfv+1))/11.872;
			for(j=jg+1;j<=jz-1;j++) z[j]=z[j-1]+hz/6;
			for(j=jz+1;j<=jr-1;j++) z[j]=z[j-1]+hr/3.31*Math.Pow(1.1,j-(jz+1));
			
			//шахта
			double tg=hh/(rr-r[ih]);
			
			// Row j is placed where the line from (rr, z[jr]) to (rk, z[jh]) reaches column
			// jh+ih-j, that is r[17] at row 30 down to r[7] at row 40, matching ik[j].
			for(j=jh-1;j>=jr+1;j--) z[j]=z[jr]+(rr-r[jh+ih-j])*tg;
			
			
			//границы распречелия слоя фурмами
			double rw;
			int rwo=1;
			if(bf!=0)
			{
				// The snout column is the node in 2..ig-1 nearest 1-bf, with ties going to the
				// larger i. With bf=0 the wall stays at ig.
				rw=r[ig]-bf; double pmin=1d;
				for(i=2;i<=ig-1;i++)
				{
					double p=Math.Abs(r[i]-rw);
					if(p<=pmin) {pmin=p; rwo=i;}
				}
				bf=r[ig]-r[rwo];
			}
			else rwo=ig;
			
			//номера активных ячеек
			for(j=ig;j<=jfv;j++) ik[j]=rwo;
			for(j=1;j<=jg;j++)
			{
				if(j<ig || j>jfv)
					ik[j]=ig;
			}
			//vertikal номер I-го gorizontal'nogo ряда fyrmennoi зоны
			for(j=jg+1;j<=jg+5;j++) ik[j]=ig+(j-jg);
			for(j=jz;j<=jr;j++) ik[j]=ir;
			for(j=jr+1;j<=jh-1;j++) ik[j]=ir-(j-jr);
			for(j=jh;j<=jk;j++) ik[j]=ih;
			//определяем углы наклона
			double di=hz/(rr-r[ig]);
			alf=Math.Atan(di);
			bet=Math.Atan(tg);
		}
		
		/// <summary>
		/// One relaxed gas-temperature sweep with Pres's wall, step and corner rules and an axis
		/// copy up to jk. The top row uses only the row below, through the outlet coefficients
		/// TGKF1 stores. dlttg is the largest relative change.
		/// </summary>
		private void TG1(double dz4, out double dlttg)
		{
			int i,j;
			//метод Гаусса-Зейделя
			//горизонтальные границы
			i=1;
			while(i<=ig)
			{
				tg[i,1]=tg[i,2]; i++;
			}
			j=2;
			while(j<=jr-1)
			{
				i=ik[j];
				if(j<ig || j>jfv)
					if(j<jg || j>jz)
				{
					tg[i,j]=tg[i-1,j];
				}
				j++;
			}
			j=jk;
			while(j<=jk)
			{
				tg[ih,j]=tg[ih-1,j];
				j++;
			}
			//ступень
			if(ik[jf]!=ig)
			{
				i=ik[jf]+1;
				while(i<=ig-1)
				{
					tg[i,ig]=tg[i,ig-1];
					tg[i,jfv]=tg[i,jfv+1];
					i++;
				}
			}
			//тут идут косые границы заплечиков
			double c=Math.Cos(alf);
			double e=Math.Sin(alf);
			double da1, da2, daza;
			j=21;
			while(j<=jg+5)
			{
				i=ik[j];
				da1=(r[i]-r[i-1])*c;
				da2=(z[j+1]-z[j])*e;
				daza=da1/(da1+da2);
				tg[i,j]=daza*tg[i,j+1]+(1d-daza)*tg[i-1,j];
				j++;
			}
			//верх распара
			double C=Math.Cos(bet);
			double E=Math.Sin(bet);
			j=30;
			while(j<=jh-1)
			{
				i=ik[j];
				da2=(r[i]-r[i-1])*C;
				da1=(z[j]-z[j-1])*E;
				daza=da1/(da1+da2);
				tg[i,j]=daza*tg[i-1,j]+(1d-daza)*tg[i,j-1];
				j++;
			}
			
			//углы теперь
			// угол ниже заплечиков
			i=ig; j=jg;
			da1=(z[j+1]-z[j])/e;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			tg[i,j]=daza*tg[i,j-1]+(1d-daza)*tg[i+1,j+1];
			
			//верхний угол заплечиков
			i=ir; j=jz;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/e;
			daza=da1/(da1+da2);
			tg[i,j]=daza*tg[i-1,j-1]+(1d-daza)*tg[i,j+1];
			
			//нижний угол распара
			i=ir; j=jr;
			da1=(z[j+1]-z[j])/E;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			tg[i,j]=daza*tg[i,j-1]+(1d-daza)*tg[i-1,j+1];
			
			//верхний угол распара
			i=ih; j=jh;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/E;
			daza=da1/(da1+da2);
			tg[i,j]=daza*tg[i+1,j-1]+(1d-daza)*tg[i,j+1];
			
			//вертикальная граница
			j=1;
			while(j<=jk)
			{
				tg[1,j]=tg[2,j];
				j++;
			}
			
			dlttg=0;
			for(j=2;j<=jk;j++)
			{
				for(i=2;i<=ik[j]-1;i++)
				{
					double w=tg[i,j];
					if(j!=jk)
					{
					tg[i,j]=dz4*(ae[i,j]*tg[i+1,j]+aw[i,j]*tg[i-1,j]+
						an[i,j]*tg[i,j+1]+ass[i,j]*tg[i,j-1]+d[i,j])
						+(1d-dz4)*w;
					}
					else
					{
					tg[i,j]=dz4*(ass[ir-1,i]*tg[i,j-1]+d[ir-1,i])+(1d-dz4)*w;
					}
					double dltvt2=Math.Abs((tg[i,j]-w)/tg[i,j]);
					dlttg=Math.Max(dltvt2,dlttg);
				}
			}
		}
		
		/// <summary>
		/// Gas energy coefficients. Convection is upwinded by the signs of vr and vz. Open cells
		/// add conduction, while bed cells add heat exchange with the material, whose temperature
		/// tm enters the source.
		/// </summary>
		private void TGKF1()
		{
			//метод Гаусса-Зейделя
			int i,j;
			//решение уравнения
			for(j=2;j<=jh;j++)
				for(i=2;i<=ik[j]-1;i++)
			{
				double c=r[i+1]-r[i-1];//расстояние
				double e=z[j+1]-z[j-1];//расстояние
				double g=r[i+1]-r[i];//r(i+1)-r(i)
				double h=r[i]-r[i-1];//r(i)-r(i-1)
				double k=z[j+1]-z[j];//z(j+1)-z(j)
				double l=z[j]-z[j-1];//z(j)-z(j-1)
				// Heat capacity relative to cv0 is linear in absolute temperature, and
				// conductivity is mu times it. At tg=7.96 (2173 K) it is (994.9+331.2)/1002 ≈
				// 1.32.
				double m=(994.881d+152.427d*tg[i,j]*273d/1000d)/cv0;
				lmd[i,j]=mu[i,j]*m;
				double n=eps[i,j]*ro[i,j]*m;
				double o,p,q,t;
				// When vr>0, gas arrives from i-1, so the west weight p takes the flux; otherwise
				// the east weight q does. Outflow is added to the diagonal o.
				if(vr[i,j]>0)
				{
					o=n*vr[i,j]/h;
					p=o;
					q=0;
				}
				else
				{
					o=-n*vr[i,j]/g;
					q=o;
					p=0;
				}
				double u,v;
				if(vz[i,j]>0)
				{
					u=n*vz[i,j]/l;
					v=0;
					o=o+u;
				}
				else
				{
					v=-n*vz[i,j]/k;
					u=0;
					o=o+v;
				}
				double w,x,aa,ab,ac,ad;
				if(eps[i,j]>0.9)
				{
					x=1/g/h;//расчет перетока тепла за счет rr компоненты теплопроводности
					w=1/k/l;//расчет перетока тепла за счет zz компоненты теплопроводности
					o=o+2*(x+w);
					q=q+x+1/r[i]/c;
					p=p+x-1/r[i]/c;
					v=v+w;
					u=u+w;
					ac=0;//коэффициент не требуется
				}
				else
				{
					//блок теплоотдачи от загрузки (или наоборот)
					double rei=re*dk_1/mu[i,j];
					//условия для bi
					if(rei>200d) {aa=0.61d; ab=0.67d;}
					else {aa=0.106d; ab=1;}
					ac=0.3d*aa*Math.Pow(rei,ab);//Nu
					ad=ac*lmd[i,j];//alfa
					// Exchange α = Nu·λ: α·f/pek goes to the diagonal, and α·f·tm/pek is the
					// source. Nu is 0.3·0.61·Re^0.67 above Re=200 and 0.3·0.106·Re below it.
					ac=ad*f*tm[i,j]/pek;//это вид свободного члена
					o=o+ad*f/pek;
				}
				t=o;
				//определяем коэффициенты
				ae[i,j]=q/t;
				aw[i,j]=p/t;
				an[i,j]=v/t;
				ass[i,j]=u/t;
				d[i,j]=ac/t;
				}
			j=jk;
			for(i=2;i<=ik[j]-1;i++)
			{
				double c=r[i+1]-r[i-1];//расстояние
				double e=z[j]-z[j-1];//расстояние
				double k=0.5*(vz[i,j-1]+vz[i,j]);
				double f3=0.5d*(eps[i,j-1]+eps[i,j]);//относительная пористость загрузки
				double ro0=0.5d*(ro[i,j-1]+ro[i,j]);//относительная плотность загрузки
				double ksih=f3*r[i]*ro0*k;
				double m=(994.881+152.427*tg[i,j]*273/1000)/cv0;
				lmd[i,j]=mu[i,j]*m;
				double q=0.5d*m*c*ksih;
				double rei=re*dk_1/mu[i,j];
				double aa,ab;
				//условия для bi
				if(rei>200) {aa=0.61; ab=0.67;}
				else {aa=0.106; ab=1;}
				double ac=0.3*aa*Math.Pow(rei,ab);
				double ad=ac*lmd[i,j];
				double ag=ad*f*e*(Math.Pow(r[i+1],2)-Math.Pow(r[i-1],2)+2*r[i]*c)/(16*pek);
				double t=ag*tm[i,j];
				double o=q+ag;
				// The top-row coefficients go into ass and d at (ir-1, i) for i=2..ik[jk]-1. In
				// rows 2..5 the interior loop stops at column ig-1, so these slots are never
				// overwritten there.
				ass[ir-1,i]=q/o;
				d[ir-1,i]=t/o;
			}
		}
		
		/// <summary>
		/// One relaxed material-temperature sweep. Only bed cells (eps≤0.9) in rows 2..jh are
		/// updated, and void cells keep the value TMKF1 sets. In rows ig and jfv the sweep runs to
		/// column ig-1, whatever the snout.
		/// </summary>
		private void TM1(double dz5, out double dlttm)
		{
			int i=1;
			while(i<=ig)
			{
				tm[i,1]=tm[i,2];
				i++;
			}
			int j=2;
			while(j<=jr-1)
			{
				if(j<ig || j>jfv)
				if(j<jg || j>jz)
				{
					i=ik[j];
					tm[i,j]=tm[i-1,j];
				}
				j++;
			}
			j=jk;
			while(j<=jk)
			{
				tm[ih,j]=tm[ih-1,j];
				j++;
			}
			//тут идут косые границы заплечиков
			double c=Math.Cos(alf);
			double e=Math.Sin(alf);
			double da1, da2, daza;
			j=21;
			while(j<=jg+5)
			{
				i=ik[j];
				da1=(r[i]-r[i-1])*c;
				da2=(z[j+1]-z[j])*e;
				daza=da1/(da1+da2);
				tm[i,j]=daza*tm[i,j+1]+(1d-daza)*tm[i-1,j];
				j++;
			}
			//тут ступень
			if(ik[jf]!=ig)
			{
				i=ik[jf]+1;
				while(i<=ig-1)
				{
					tm[i,ig+1]=tm[i,jfv];
					i++;
				}
			}
			//верх распара
			double C=Math.Cos(bet);
			double E=Math.Sin(bet);
			j=30;
			while(j<=jh-1)
			{
				i=ik[j];
				da2=(r[i]-r[i-1])*C;
				da1=(z[j]-z[j-1])*E;
				daza=da1/(da1+da2);
				tm[i,j]=daza*tm[i-1,j]+(1d-daza)*tm[i,j-1];
				j++;
			}
			
			//углы теперь
			// угол ниже заплечиков
			i=ig; j=jg;
			da1=(z[j+1]-z[j])/e;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			tm[i,j]=daza*tm[i,j-1]+(1d-daza)*tm[i+1,j+1];
			
			//верхний угол заплечиков
			i=ir; j=jz;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/e;
			daza=da1/(da1+da2);
			tm[i,j]=daza*tm[i-1,j-1]+(1d-daza)*tm[i,j+1];
			
			//нижний угол распара
			i=ir; j=jr;
			da1=(z[j+1]-z[j])/E;
			da2=z[j]-z[j-1];
			daza=da1/(da1+da2);
			tm[i,j]=daza*tm[i,j-1]+(1d-daza)*tm[i-1,j+1];
			
			//верхний угол распара
			i=ih; j=jh;
			da1=z[j+1]-z[j];
			da2=(z[j]-z[j-1])/E;
			daza=da1/(da1+da2);
			tm[i,j]=daza*tm[i+1,j-1]+(1d-daza)*tm[i,j+1];
			
			//вертикальная граница
			j=1;
			while(j<=jh)
			{
				tm[1,j]=tm[2,j];
				j++;
			}

			dlttm=0;
			for(j=2;j<=jh;j++)
			{
				int ib;
				if(j==ig || j==jfv) ib=ig;
				else ib=ik[j];
				
				
				for(i=2;i<ib;i++)
				{
					if(eps[i,j]<=0.9)
					{
					double m=tm[i,j];
					tm[i,j]=dz5*(ae[i,j]*tm[i+1,j]+aw[i,j]*tm[i-1,j]+
						an[i,j]*tm[i,j+1]+ass[i,j]*tm[i,j-1]+d[i,j])
						+(1d-dz5)*m;
					double dltvt2=Math.Abs((tm[i,j]-m)/tm[i,j]);
					dlttm=Math.Max(dltvt2,dlttm);
					}
				}
			}
		}
		
		/// <summary>
		/// Material energy coefficients, mirroring TGKF1 but using the solid term (1-eps)·rom, the
		/// velocities vrm and vzm, and tg in the exchange source. Void cells are instead set
		/// directly to 0.95·tg.
		/// </summary>
		private void TMKF1()
		{
			for(int j=2;j<=jh;j++)
			{
				int ib;
				if(j==ig || j==jfv) ib=ik[2];
				else ib=ik[j];
				
				
				for(int i=2;i<ib;i++)
				{
					if(eps[i,j]>0.9)
					{
						tm[i,j]=0.95*tg[i,j];
					}
					else
					{
						double ksep=r[i+1];
						double ksem=r[i-1];
						double e=ksep-r[i];
						double g=r[i]-ksem;
						double h=z[j+1]-z[j];
						double k=z[j]-z[j-1];
						// Heat capacity is quadratic in absolute temperature minus 373 K. At
						// tm=1.366 (373 K) it is 482/1002 ≈ 0.48.
						double o=(482d+1.116d*(tm[i,j]*273d-373d)-0.000524d*Math.Pow(tm[i,j]*273d-373d,2))/cv0;
						double p=(1-eps[i,j])*rom[i,j]*o;
						double u,v,w;
						if(vrm[i,j]>0)
						{
							u=p*vrm[i,j]/g;
							v=u;
							w=0;
						}
						else
						{
							u=-p*vrm[i,j]/e;
							w=u;
							v=0;
						}
						double s,t;
						if(vzm[i,j]>0)
						{
							s=p*vzm[i,j]/k;
							t=0;
							u=u+s;
						}
						else
						{
							t=-p*vzm[i,j]/h;
							s=0;
							u=u+t;
						}
						double re1=re*dk_1/mu[i,j];
						double aa,ab;
						if(re1>200) {aa=0.61; ab=0.67;}
						else {aa=0.106; ab=1;}
						double ac=0.3*aa*Math.Pow(re1,ab);
						double ad=ac*lmd[i,j];
						u=u+ad*f/pek;
						double qt=ad*f*tg[i,j]/pek;
						//формулы коэффициентов
						ae[i,j]=w/u;
						aw[i,j]=v/u;
						an[i,j]=t/u; ass[i,j]=s/u; d[i,j]=qt/u;
					}
				}
			}
		}
		
		/// <summary>
		/// Recovers gas velocities from ψ: vz = -∂ψ/∂r/(2rρ·eps) and vr = ∂ψ/∂z/(2rρ·eps), using
		/// three-point nonuniform differences. Boundary nodes use one-cell differences with
		/// face-averaged ρ·eps. Since ψ falls from 1 at the axis to 0 at the wall, vz comes out
		/// upward.
		/// </summary>
		private void VELG1()
		{
			//анализ сеточных функций
			int i,j;
			//скорости в граничных ячейках
			//ось
			j=2;
			while(j<=jk)
			{
				double da=0.25d*(eps[2,j]+eps[1,j])*(ro[2,j]+ro[1,j])*r[2]*r[2];
				vz[1,j]=-(ps[2,j]-ps[1,j])/da;
				j++;
			}
			//нижняя граница
			i=2;
			while(i<=ig-1)
			{
				double da=0.5d*(eps[i,2]+eps[i,1])*(ro[i,2]+ro[i,1])*r[i]*z[2];
				vr[i,1]=(ps[i,2]-ps[i,1])/da;
				i++;
			}
			//правая граница
			j=2;
			while(j<=jk)
			{
				if(j<ig || j>jfv)
				{
					i=ik[j];
					double da=0.25*(eps[i,j]+eps[i-1,j])*(ro[i,j]+ro[i-1,j])*(r[i]*r[i]-r[i-1]*r[i-1]);
					vz[i,j]=(ps[i-1,j]-ps[i,j])/da;
				}
				j++;
			}
			//правая труба
			j=jg;
			while(j<=jg+5)
			{
				i=ik[j];
				double da=0.5*r[i]*(eps[i,j+1]+eps[i,j])*(ro[i,j+1]+ro[i,j])*(z[j+1]-z[j]);
				vr[i,j]=(ps[i,j+1]-ps[i,j])/da;
				j++;
			}
			//левая труба
			j=30;
			while(j<=jh)
			{
				i=ik[j];
				double da=0.5*r[i]*(eps[i,j-1]+eps[i,j])*(ro[i,j-1]+ro[i,j])*(z[j]-z[j-1]);
				vr[i,j]=(ps[i,j]-ps[i,j-1])/da;
				j++;
			}
			//тут ступень
			//первые два ряда
			if(ik[jf]!=ig)
			{
				i=ik[jf];
				while(i<=ig-1)
				{
					j=ig;
					double da=0.5*r[i]*(eps[i,j-1]+eps[i,j])*(ro[i,j-1]+ro[i,j])*(z[j]-z[j-1]);
					vr[i,j]=(ps[i,j]-ps[i,j-1])/da;
					j=jfv;
					da=0.5*r[i]*(eps[i,j+1]+eps[i,j])*(ro[i,j+1]+ro[i,j])*(z[j+1]-z[j]);
					vr[i,j]=(ps[i,j+1]-ps[i,j])/da;
					i++;
				}
			}
			//выход
			j=jk;
			i=2;
			while(i<=ik[jk])
			{
				vr[i,j]=vr[i,j-1];
				i++;
			}
			
			double ksih;
			double del=0;
			for(j=2;j<=jk;j++)
			{
				for(i=2;i<ik[j];i++)
				{
				//вычисление Vz
				ksih=2*r[i]*ro[i,j]*eps[i,j];
				double a=-(r[i]-r[i-1])/((r[i+1]-r[i-1])*(r[i+1]-r[i]));
				double o=(2*r[i]-r[i+1]-r[i-1])/((r[i]-r[i-1])*(r[i+1]-r[i]));
				double nu=(r[i+1]-r[i])/((r[i]-r[i-1])*(r[i+1]-r[i-1]));
				vz[i,j]=(a*ps[i+1,j]+o*ps[i,j]+nu*ps[i-1,j])/ksih;
				if(j!=jk)
				{
					//Вычисление Vr
					double b=(z[j]-z[j-1])/((z[j+1]-z[j-1])*(z[j+1]-z[j]));
					double p=(z[j+1]+z[j-1]-2*z[j])/((z[j]-z[j-1])*(z[j+1]-z[j]));
					double q=-(z[j+1]-z[j])/((z[j]-z[j-1])*(z[j+1]-z[j-1]));
					del=(b*ps[i,j+1]+p*ps[i,j]+q*ps[i,j-1])/ksih;
					vr[i,j]=del;
				}
				}
			}
		}
		
		/// <summary>
		/// Material velocities from psm scaled by X, using the solid fraction 1-eps in place of
		/// ρ·eps; interior values are computed only in bed cells. On the axis in the hearth rows,
		/// vzm = -X/(1-eps) ≈ -0.0015/0.6 ≈ -0.0025 with the defaults, so the descent is negative.
		/// </summary>
		private void VELM1(double X)
		{
			int i,j;
			//скорости в граничных ячейках
			//ось
			j=2;
			while(j<=jk)
			{
				double Z=0.5*(2-eps[2,j]-eps[1,j])*r[2]*r[2];
				vzm[1,j]=-X*(psm[2,j]-psm[1,j])/Z;
				j++;
			}
			//нижняя граница
			i=2;
			while(i<=ig-1)
			{
				vrm[i,1]=0;
				i++;
			}
			//правая граница
			j=2;
			while(j<=jk)
			{
				i=ik[j];
				if(eps[i,j]!=1)
				{
				double Z=0.5*(2-eps[i,j]-eps[i-1,j])*(r[i]*r[i]-r[i-1]*r[i-1]);
				vzm[i,j]=X*(psm[i-1,j]-psm[i,j])/Z;
				}
				j++;
			}
			//правая труба
			j=jg;
			while(j<=jg+5)
			{
				i=ik[j];
				double Z=r[i]*(2-eps[i,j+1]-eps[i,j])*(z[j+1]-z[j]);
				vrm[i,j]=X*(psm[i,j+1]-psm[i,j])/Z;
				j++;
			}
			//левая труба
			j=30;
			while(j<=jh)
			{
				i=ik[j];
				double Z=r[i]*(2-eps[i,j-1]-eps[i,j])*(z[j]-z[j-1]);
				vrm[i,j]=X*(psm[i,j]-psm[i,j-1])/Z;
				j++;
			}
			//тут уже тело
			j=2;
			while(j<=jk)
			{
				int ias;
				if(j>=ig && j<=jfv) ias=ik[2];
				else ias=ik[j];
				i=2;
				while(i<=ias-1)
				{
					if(eps[i,j]<=0.9)
					{
					//Вычисление Vz
					double ksih=2*r[i]*(1-eps[i,j]);
					double f=-(r[i]-r[i-1])/((r[i+1]-r[i-1])*(r[i+1]-r[i]));
					double h=(2*r[i]-r[i+1]-r[i-1])/((r[i]-r[i-1])*(r[i+1]-r[i]));
					double el=(r[i+1]-r[i])/((r[i]-r[i-1])*(r[i+1]-r[i-1]));
					vzm[i,j]=X*(f*psm[i+1,j]+h*psm[i,j]+el*psm[i-1,j])/ksih;
					//Вычисление Vr
					if(j!=jk)
					{
						double b=(z[j]-z[j-1])/((z[j+1]-z[j-1])*(z[j+1]-z[j]));
						double p=(z[j+1]+z[j-1]-2*z[j])/((z[j]-z[j-1])*(z[j+1]-z[j]));
						double q=-(z[j+1]-z[j])/((z[j]-z[j-1])*(z[j+1]-z[j-1]));
						vrm[i,j]=X*(b*psm[i,j+1]+p*psm[i,j]+q*psm[i,j-1])/ksih;
					}
					}
					i++;
				}
				j++;
			}
		}
	}
}

using System;
using System.Windows.Forms;

namespace SpatialEngine
{
	/// <summary>
	/// Runs the project's simulation settings: in each time step every included population's
	/// individuals move to destinations drawn with the weights of their rule list.
	/// </summary>
	public class DispersalSimulator
	{
		private SpatialProject m_Project;
		private Random m_Random;

		public DispersalSimulator(SpatialProject prj)
		{
			m_Project = prj;
			m_Random = new Random();
		}

		/// <summary>
		/// In each step the rules of all included populations are preloaded first, so population
		/// rules see the positions as they were at the start of the step. Populations whose
		/// locations come from another population take them after the others moved. Each included
		/// population then gets one history entry and its dynamic variables applied.
		/// </summary>
		public void Simulate(ProgressBar bar, Label status)
		{
			DispersalSimulatorInfo info = m_Project.GetSimulationInfo();
			int steps = info.GetNumTimeSteps();
			int numPops = m_Project.NumPopulations();
			bar.Minimum = 0;
			bar.Maximum = steps;
			bar.Value = 0;
			for (int t = 0; t < steps; t++)
			{
				status.Text = "Time step " + (t + 1) + " of " + steps;
				status.Refresh();
				for (int p = 0; p < numPops; p++)
					if (Disperses(info, p))
						info.GetRuleList(p).PreloadRules(t, m_Project.GetPopulation(p).GetBoundsX(), m_Project.GetPopulation(p).GetBoundsY());
				for (int p = 0; p < numPops; p++)
					if (Disperses(info, p))
						Move(m_Project.GetPopulation(p), info.GetRuleList(p));
				for (int p = 0; p < numPops; p++)
					if (Disperses(info, p))
						info.GetRuleList(p).UnloadRules();
				for (int p = 0; p < numPops; p++)
					if (info.GetIncludedPopulation(p) && m_Project.GetPopulation(p).GetXYBasedOnPopulation() >= 0)
						m_Project.GetPopulation(p).ApplyXYBasedOnPopulation();
				for (int p = 0; p < numPops; p++)
				{
					if (!info.GetIncludedPopulation(p))
						continue;
					m_Project.GetPopulation(p).AddHistoryStep();
					m_Project.GetPopulation(p).ApplyDynamicVars();
				}
				bar.Value = t + 1;
				bar.Refresh();
			}
			status.Text = "Ready.";
		}

		private bool Disperses(DispersalSimulatorInfo info, int p)
		{
			return info.GetIncludedPopulation(p) && m_Project.GetPopulation(p).GetXYBasedOnPopulation() < 0;
		}

		/// <summary>Moves each individual to a destination drawn with TestCompile's weights (all rules); no weight at all leaves it in place.</summary>
		private void Move(SPopulation pop, DispersalRuleList rules)
		{
			float yFromNorth = 0;
			for (int i = 0; i < pop.NumIndividuals(); i++)
			{
				BioLib.Individual ind = pop.GetIndividual(i);
				float[,] w = rules.TestCompile(ind.GetX(), ind.GetY(), ref yFromNorth, null);
				double total = 0;
				foreach (float f in w)
					total += f;
				if (total <= 0)
					continue;
				double pick = m_Random.NextDouble() * total;
				int k = 0, d = 0;
				for (k = 0; k < 8; k++)
				{
					for (d = 0; d < w.GetLength(1); d++)
					{
						pick -= w[k, d];
						if (pick < 0 && w[k, d] > 0)
							break;
					}
					if (d < w.GetLength(1))
						break;
				}
				if (k == 8)
					continue; // rounding left the pick just past the last weight: stays put
				ind.SetX(ind.GetX() + (int)Math.Round(d * Math.Sin(k * Math.PI / 4), MidpointRounding.AwayFromZero));
				ind.SetY(ind.GetY() - (int)Math.Round(d * Math.Cos(k * Math.PI / 4), MidpointRounding.AwayFromZero));
			}
		}
	}
}

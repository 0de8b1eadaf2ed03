using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using BioLib;

namespace SpatialEngine
{
	/// <summary>
	/// A population placed on the map: bounds X and Y in map units (x to the east, y to the south
	/// from the north-west corner), and optionally locations taken from another population.
	/// </summary>
	/// <remarks>
	/// XML adds BoundsX, BoundsY, XYBasedOnPopulation and XYBasedOnPopulationVar to the Population
	/// element. A file without bounds gets the smallest ones holding every individual.
	/// </remarks>
	public class SPopulation : Population
	{
		private static Random m_Random = new Random();

		private SpatialProject m_Project;
		private int m_BoundsX;
		private int m_BoundsY;
		private int m_XYPopulation = -1;
		private int m_XYVar = -1;
		/// <summary>True when the bounds were fitted to the individuals, the files having given none.</summary>
		private bool m_FitBounds;

		/// <summary>
		/// numIndividuals individuals named "1".."n" over landscapeWidth x landscapeHeight: Random
		/// places them uniformly, RegularGrid on an even grid of cell centres.
		/// </summary>
		public SPopulation(SpatialProject prj, string popName, int numIndividuals, SpatialSeedMethods.SpatialSeedMethodsEnum spatialSeedMethod, int landscapeWidth, int landscapeHeight)
		{
			m_Project = prj;
			SetName(popName);
			m_BoundsX = landscapeWidth;
			m_BoundsY = landscapeHeight;
			if (numIndividuals < 0 || landscapeWidth <= 0 || landscapeHeight <= 0) return;
			int cols = (int)Math.Ceiling(Math.Sqrt((double)numIndividuals * landscapeWidth / landscapeHeight));
			cols = Math.Max(1, Math.Min(cols, numIndividuals));
			int rows = Math.Max(1, (numIndividuals + cols - 1) / cols);
			for (int i = 0; i < numIndividuals; i++)
			{
				int x, y;
				if (spatialSeedMethod == SpatialSeedMethods.SpatialSeedMethodsEnum.Random)
				{
					x = m_Random.Next(landscapeWidth);
					y = m_Random.Next(landscapeHeight);
				}
				else
				{
					x = (int)((i % cols + 0.5) * landscapeWidth / cols);
					y = (int)((i / cols + 0.5) * landscapeHeight / rows);
				}
				AddIndividual(new Individual(this, (i + 1).ToString(CultureInfo.InvariantCulture), x, y));
			}
			m_Initialized = true;
		}

		/// <summary>One individual per x, y pair, named "1".."n".</summary>
		public SPopulation(SpatialProject prj, string popName, int[] x, int[] y, int landscapeWidth, int landscapeHeight)
		{
			m_Project = prj;
			SetName(popName);
			m_BoundsX = landscapeWidth;
			m_BoundsY = landscapeHeight;
			if (x.Length != y.Length) return;
			for (int i = 0; i < x.Length; i++) AddIndividual(new Individual(this, (i + 1).ToString(CultureInfo.InvariantCulture), x[i], y[i]));
			m_Initialized = true;
		}

		/// <summary>Reads an XML population file (as ToXML(string) writes it).</summary>
		public SPopulation(SpatialProject prj, string fileLocation, bool b)
		{
			m_Project = prj;
			m_Initialized = LoadXML(fileLocation);
		}

		/// <summary>Reads a delimited text population file; its bounds are the smallest holding every individual.</summary>
		public SPopulation(SpatialProject prj, string fileLocation, int numSkipLines, string charDelimit, bool b)
		{
			m_Project = prj;
			m_Initialized = LoadText(fileLocation, numSkipLines, charDelimit);
			FitBounds();
		}

		/// <summary>Reads the population element of a project file.</summary>
		public SPopulation(SpatialProject prj, XPathNavigator nav, XmlDocument doc)
		{
			m_Project = prj;
			m_Initialized = FromXML(nav);
		}

		/// <summary>Bounds of one more than the largest x and y of any individual, current or in the history (at least 1).</summary>
		private void FitBounds()
		{
			m_FitBounds = true;
			m_BoundsX = 1;
			m_BoundsY = 1;
			for (int i = 0; i < NumIndividuals(); i++) Fit(GetIndividual(i));
			for (int t = 0; t < NumTimeStepsSimulated(); t++)
				for (int i = 0; i < NumHistoryIndividuals(t); i++) Fit(GetHistoryIndividual(t, i));
		}

		/// <summary>History read from files after the population: bounds fitted to the individuals are fitted again to cover it.</summary>
		protected override void HistoryAdded()
		{
			if (m_FitBounds) FitBounds();
		}

		private void Fit(Individual individual)
		{
			m_BoundsX = Math.Max(m_BoundsX, individual.GetX() + 1);
			m_BoundsY = Math.Max(m_BoundsY, individual.GetY() + 1);
		}

		public int GetBoundsX() { return m_BoundsX; }
		public int GetBoundsY() { return m_BoundsY; }
		public void SetBoundsX(int x) { m_BoundsX = x; }
		public void SetBoundsY(int y) { m_BoundsY = y; }
		/// <summary>Project-wide index of the population the locations come from, or -1.</summary>
		public int GetXYBasedOnPopulation() { return m_XYPopulation; }
		public int GetXYBasedOnPopulationVarIndex() { return m_XYVar; }

		/// <summary>Stores the reference (-1, -1 for none) and moves the individuals there at once (ApplyXYBasedOnPopulation).</summary>
		public void SetXYBasedOnPopulation(int popIndex, int varIndex)
		{
			m_XYPopulation = popIndex;
			m_XYVar = varIndex;
			ApplyXYBasedOnPopulation();
		}

		/// <summary>
		/// Moves each individual to where the individual of the reference population named by its
		/// chosen variable stands. Individuals whose value names no one stay put; nothing happens
		/// without a valid reference. Call again after the reference population has moved.
		/// </summary>
		public void ApplyXYBasedOnPopulation()
		{
			if (m_Project == null || m_XYPopulation < 0 || m_XYPopulation >= m_Project.NumPopulations() || m_XYVar < 0 || m_XYVar >= NumAdditionalVars()) return;
			SPopulation other = m_Project.GetPopulation(m_XYPopulation);
			if (other == this) return;
			for (int i = 0; i < NumIndividuals(); i++)
			{
				Individual individual = GetIndividual(i);
				Individual target = other.GetIndividual((object)Convert.ToString(individual.GetAddlVar(m_XYVar), CultureInfo.InvariantCulture));
				if (target == null) continue;
				individual.SetX(target.GetX());
				individual.SetY(target.GetY());
			}
		}

		/// <summary>Called by SpatialProject.DeletePopulation: a reference to the deleted population is dropped, later ones move down one.</summary>
		internal void PopulationDeleted(int index)
		{
			if (m_XYPopulation == index)
			{
				m_XYPopulation = -1;
				m_XYVar = -1;
			}
			else if (m_XYPopulation > index) m_XYPopulation--;
		}

		/// <summary>
		/// Draws each individual as a dot of the given size and colour on a width x height picture of
		/// the bounds. individuals: the indexes to draw, null for all. criteria and criteriaColors: an
		/// individual matching criterion i takes colour i, null for none; onlyMatching leaves out those
		/// that match none. timeStep: the history entry, null for the current positions. view: the part
		/// of the bounds shown, as fractions (0..1) of them, null for the whole.
		/// </summary>
		/// <remarks>Normal draws opaque dots; eBlendMethodAlpha draws them at alpha 128.</remarks>
		public void DrawPopulationStaticLocations(Graphics g, BlendMethods.BlendMethodsEnum blend, int width, int height, int size, Color color,
			int[] individuals, IndividualCriteriaList criteria, Color[] criteriaColors, bool onlyMatching, int? timeStep, RectangleF? view)
		{
			int count = timeStep.HasValue ? NumHistoryIndividuals(timeStep.Value) : NumIndividuals();
			int num = individuals == null ? count : individuals.Length;
			RectangleF area = view.HasValue ? view.Value : new RectangleF(0, 0, 1, 1);
			float scaleX = width / (area.Width * Math.Max(1, m_BoundsX));
			float scaleY = height / (area.Height * Math.Max(1, m_BoundsY));
			int alpha = blend == BlendMethods.BlendMethodsEnum.eBlendMethodAlpha ? 128 : 255;
			for (int n = 0; n < num; n++)
			{
				int index = individuals == null ? n : individuals[n];
				if (index < 0 || index >= count) continue;
				Individual individual = timeStep.HasValue ? GetHistoryIndividual(timeStep.Value, index) : GetIndividual(index);
				Color dot = color;
				if (criteria != null)
				{
					int match = -1;
					for (int c = 0; c < criteria.GetNumCriteria() && match < 0; c++)
						if (criteria.IndividualMatches(c, individual)) match = c;
					if (match < 0 && onlyMatching) continue;
					if (match >= 0 && criteriaColors != null && match < criteriaColors.Length) dot = criteriaColors[match];
				}
				float px = (individual.GetX() - area.X * m_BoundsX) * scaleX;
				float py = (individual.GetY() - area.Y * m_BoundsY) * scaleY;
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, dot)))
					g.FillEllipse(brush, px - size / 2f, py - size / 2f, size, size);
			}
		}

		protected override bool FromXML(XPathNavigator nav)
		{
			if (!base.FromXML(nav)) return false;
			try
			{
				string x = ChildText(nav, "BoundsX"), y = ChildText(nav, "BoundsY");
				if (x.Length > 0 && y.Length > 0)
				{
					m_BoundsX = int.Parse(x, CultureInfo.InvariantCulture);
					m_BoundsY = int.Parse(y, CultureInfo.InvariantCulture);
				}
				else FitBounds();
				string pop = ChildText(nav, "XYBasedOnPopulation"), var = ChildText(nav, "XYBasedOnPopulationVar");
				m_XYPopulation = pop.Length > 0 ? int.Parse(pop, CultureInfo.InvariantCulture) : -1;
				m_XYVar = var.Length > 0 ? int.Parse(var, CultureInfo.InvariantCulture) : -1;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public override XmlElement ToXML(XmlDocument doc)
		{
			XmlElement pop = base.ToXML(doc);
			AppendText(doc, pop, "BoundsX", m_BoundsX);
			AppendText(doc, pop, "BoundsY", m_BoundsY);
			AppendText(doc, pop, "XYBasedOnPopulation", m_XYPopulation);
			AppendText(doc, pop, "XYBasedOnPopulationVar", m_XYVar);
			return pop;
		}

		private static void AppendText(XmlDocument doc, XmlElement parent, string name, int value)
		{
			XmlElement element = doc.CreateElement(name);
			element.InnerText = value.ToString(CultureInfo.InvariantCulture);
			parent.AppendChild(element);
		}
	}
}

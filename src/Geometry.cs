/// <summary>
/// Geometry of the CIE 1931 chromaticity diagram.
/// </summary>
internal static class Geometry
{
	/// <summary>
	/// The white point purity is measured from: equal-energy white E.
	/// </summary>
	private const double WhiteX = 1.0 / 3.0, WhiteY = 1.0 / 3.0;

	/// <summary>
	/// Excitation purity of the chromaticity (x, y): its distance from the white point over the
	/// distance from the white point to the spectral locus, or to the purple line closing it, in
	/// the same direction. 0 at the white point, 1 on the locus.
	/// </summary>
	public static double ComputePurity(double x, double y)
	{
		double dx = x - WhiteX, dy = y - WhiteY, reach = double.MaxValue;
		int count = SpectrumChart.cieX.Length;
		for (int i = 0; i < count; i++)
		{
			// Edge from locus point i to the next; the last edge is the purple line.
			double ax = SpectrumChart.cieX[i] - WhiteX, ay = SpectrumChart.cieY[i] - WhiteY;
			double ex = SpectrumChart.cieX[(i + 1) % count] - WhiteX - ax, ey = SpectrumChart.cieY[(i + 1) % count] - WhiteY - ay;
			double determinant = dx * ey - dy * ex;
			if (determinant == 0.0)
			{
				continue;
			}
			// The ray from white through the sample meets the edge at t times the sample's offset.
			double t = (ax * ey - ay * ex) / determinant, s = (ax * dy - ay * dx) / determinant;
			if (s >= 0.0 && s <= 1.0 && t > 0.0 && t < reach)
			{
				reach = t;
			}
		}
		return reach == double.MaxValue ? 0.0 : 1.0 / reach;
	}
}

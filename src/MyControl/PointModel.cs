/*
 * One sample slot: pixel position, label value, and whether it holds data.
 */
namespace MyControl
{
	public class PointModel
	{
		public int DId { get; set; }

		public int DData { get; set; }

		public System.Drawing.Point DPoint = new System.Drawing.Point(0, 0);

		public bool IsHavaData = false;
	}
}

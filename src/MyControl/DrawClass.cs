/*
 * Draws two scrolling line series into an offscreen bitmap, copies it to a PictureBox, and draws
 * grid, axes, ticks and time labels. Each series is a PointModel array with one slot per Xdistance
 * pixels of width. DrawRealLine moves every slot one step left and puts a new sample in the last
 * one, while DrawReadLine redraws the arrays unchanged. DrawDataLine overlays a cursor that labels
 * the slot under it in each series. Xdistance, Ydistance, Mypoint and the last bitmap persist
 * across calls, and the axis methods draw on a Graphics the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MyControl
{
	internal class DrawClass
	{
		/// <summary>
		/// Cursor used by the first DrawDataLine overload, and so by DrawReadLine when isDrawDash
		/// is set; only X is read.
		/// </summary>
		public Point Mypoint = new Point(0, 0);

		/// <summary>
		/// Replaced by every DrawRealLine and DrawReadLine call, so it always holds the last frame
		/// drawn; the frame before is disposed then.
		/// </summary>
		public Bitmap Mybitmap;

		/// <summary>
		/// Pixels between samples, grid columns and x ticks; picbox.Width / Xdistance slots are
		/// used per array, so 400 px at 10 gives 40. It is used as a divisor, so it must not be
		/// zero.
		/// </summary>
		public int Xdistance = 10;

		/// <summary>
		/// Pixels between grid rows and y ticks, counted up from the bottom, and also one y label
		/// unit; zero would stop the loops in DrawWangGe and SetYAxis from advancing.
		/// </summary>
		public int Ydistance = 10;
		/// <summary>
		/// y1 and y2 are pixel rows, and data1 and data2 are the values kept for labels. Both
		/// arrays are changed in place and need at least picbox.Width / Xdistance slots, non-null
		/// from slot 1 on; a box narrower than Xdistance makes the last slot index -1.
		/// </summary>
		public void DrawRealLine(Color backColor,Color color1, Color color2, PictureBox picbox, PointModel[] ptlist1, PointModel[] ptlist2, int y1, int data1, int y2, int data2,bool isDrawWangge)
		{
            Mybitmap?.Dispose();
            Mybitmap = new Bitmap(picbox.Width, picbox.Height);
            Graphics g = Graphics.FromImage(Mybitmap);
            g.Clear(backColor);
            Rectangle rect = new Rectangle(0, 0, picbox.Width, picbox.Height);
            g.FillRectangle(new SolidBrush(backColor), rect);
            if (isDrawWangge)
            {
                DrawWangGe(new Pen(Color.DarkSlateGray), g, rect.Width, rect.Height);
            }
			PointModel pointModel = new PointModel();
			List<Point> list = new List<Point>();
			// Moves slots 1..N-1 down to 0..N-2 and drops the object that was in slot 0.
			// PointModel is a class, so slot i shares its object with slot i+1 until the next pass
			// overwrites i+1.
			for (int i = 0; i < picbox.Width / Xdistance - 1; i++)
			{
				pointModel = ptlist1[i + 1];
				ptlist1[i] = pointModel;
				// The object's stored X is moved first, and the point added below reads the moved
				// value, so each sample is plotted Xdistance left of its stored X: 150 becomes
				// 140, plotted at 130.
				ptlist1[i].DPoint = new Point(pointModel.DPoint.X - Xdistance, pointModel.DPoint.Y);
				// Slots without data are skipped, so the line joins the nearest samples on either
				// side of a gap.
				if (pointModel.IsHavaData)
				{
					list.Add(new Point(pointModel.DPoint.X - Xdistance, pointModel.DPoint.Y));
				}
			}
			// The extra last element is reserved for the new sample, so the line always ends in
			// the last slot.
			Point[] points1 = new Point[list.Count + 1];
			for (int j = 0; j < list.Count; j++)
			{
				points1[j] = list[j];
			}
			PointModel pointModel2 = new PointModel();
			// DPoint is a public struct field, which is why X and Y can be set in place; if it
			// were a property, this would not compile.
			pointModel2.DPoint.X = picbox.Width;
			pointModel2.DPoint.Y = y1;
			pointModel2.DData = data1;
			pointModel2.IsHavaData = true;
			// The new sample sits at X = picbox.Width in the last slot and is shifted left on the
			// next call. It is plotted Xdistance in from there, like every other sample.
			ptlist1[picbox.Width / Xdistance - 1] = pointModel2;
			points1[points1.Length - 1] = new Point(pointModel2.DPoint.X - Xdistance, pointModel2.DPoint.Y);
			// points1 always holds the new sample, so a line appears only once an earlier slot has
			// data.
			if (points1.Length > 1)
			{
				g.DrawLines(new Pen(color1, 1f), points1);
			}
			PointModel pointModel3 = new PointModel();
			list.Clear();
			for (int k = 0; k < picbox.Width / Xdistance - 1; k++)
			{
				pointModel3 = ptlist2[k + 1];
				ptlist2[k] = pointModel3;
				ptlist2[k].DPoint = new Point(pointModel3.DPoint.X - Xdistance, pointModel3.DPoint.Y);
				if (ptlist2[k].IsHavaData)
				{
					list.Add(new Point(pointModel3.DPoint.X - Xdistance, pointModel3.DPoint.Y));
				}
			}
			Point[] points2 = new Point[list.Count + 1];
			for (int l = 0; l < list.Count; l++)
			{
				points2[l] = list[l];
			}
			PointModel pointModel4 = new PointModel();
			pointModel4.DPoint.X = picbox.Width;
			pointModel4.DPoint.Y = y2;
			pointModel4.DData = data2;
			pointModel4.IsHavaData = true;
			ptlist2[picbox.Width / Xdistance - 1] = pointModel4;
			points2[points2.Length - 1] = new Point(pointModel4.DPoint.X - Xdistance, pointModel4.DPoint.Y);
			if (points2.Length > 1)
			{
				g.DrawLines(new Pen(color2, 1f), points2);
			}
            g.Dispose();
            // The frame is painted once and not set as the box's Image, so after a repaint of the
            // box Mybitmap has to be drawn again.
            using (Graphics screen = picbox.CreateGraphics()) screen.DrawImage(Mybitmap, 0, 0);
		}
        /// <summary>
        /// Redraws both series without shifting or adding samples, so it can be repeated, for
        /// example as the cursor moves. With no appended point, a series needs two slots with data
        /// to show a line.
        /// </summary>
        public void DrawReadLine(Color backColor,Color color1, Color color2, PictureBox picbox, PointModel[] ptlist1, PointModel[] ptlist2, bool isDrawWangge,bool isDrawDash)
        {
            Mybitmap?.Dispose();
            Mybitmap = new Bitmap(picbox.Width, picbox.Height);
            Graphics g = Graphics.FromImage(Mybitmap);
            g.Clear(backColor);
            Rectangle rect = new Rectangle(0, 0, picbox.Width, picbox.Height);
            g.FillRectangle(new SolidBrush(backColor), rect);
            if (isDrawWangge)
            {
                DrawWangGe(new Pen(Color.DarkSlateGray), g, rect.Width, rect.Height);
            }
            PointModel pointModel = new PointModel();
            List<Point> list = new List<Point>();
            for (int i = 0; i < picbox.Width / Xdistance; i++)
            {
                pointModel = ptlist1[i];
                if (pointModel.IsHavaData)
                {
                    list.Add(new Point(pointModel.DPoint.X - Xdistance, pointModel.DPoint.Y));
                }
            }
            Point[] points1 = new Point[list.Count];
            for (int j = 0; j < list.Count; j++)
            {
                points1[j] = list[j];
            }
            if (points1.Length > 1)
            {
                g.DrawLines(new Pen(color1, 1f), points1);
            }
            PointModel pointModel2 = new PointModel();
            list.Clear();
            for (int k = 0; k < picbox.Width / Xdistance; k++)
            {
                pointModel2 = ptlist2[k];
                if (pointModel2.IsHavaData)
                {
                    list.Add(new Point(pointModel2.DPoint.X - Xdistance, pointModel2.DPoint.Y));
                }
            }
            Point[] points2 = new Point[list.Count];
            for (int l = 0; l < list.Count; l++)
            {
                points2[l] = list[l];
            }
            if (points2.Length > 1)
            {
                g.DrawLines(new Pen(color2, 1f), points2);
            }
            if (isDrawDash)
            {
                DrawDataLine(color1, color2, ptlist1, ptlist2, g, rect);
            }
            g.Dispose();
            using (Graphics screen = picbox.CreateGraphics()) screen.DrawImage(Mybitmap, 0, 0);
        }
		/// <summary>
		/// Labels slot Mypoint.X / Xdistance in each series that has data there, with a full-width
		/// dashed line at its Y and a 35 x 15 box showing DData at its stored position. Example:
		/// width 400, Xdistance 10, all slots filled by DrawRealLine; X 137 picks slot 13, which is
		/// stored at 140 and plotted at 130. Division truncates toward zero, so any X from -9 to 9
		/// picks slot 0.
		/// </summary>
		public void DrawDataLine(Color color1, Color color2, PointModel[] ptlist1, PointModel[] ptlist2, Graphics doublebufferg, Rectangle rect)
		{
			// Any exception, such as an index outside an array or a null slot, ends drawing
			// silently and skips the vertical cursor line as well.
			try
			{
				Pen pen = new Pen(color1, 1f);
				pen.DashStyle = DashStyle.Custom;
				pen.DashPattern = new float[2] { 5f, 5f };
				Pen pen2 = new Pen(color2, 1f);
				pen2.DashStyle = DashStyle.Custom;
				pen2.DashPattern = new float[2] { 5f, 5f };
				if (ptlist1[Mypoint.X / Xdistance].IsHavaData)
				{
					doublebufferg.DrawLine(pen, 0, ptlist1[Mypoint.X / Xdistance].DPoint.Y, rect.Width, ptlist1[Mypoint.X / Xdistance].DPoint.Y);
					Rectangle rect2 = new Rectangle(ptlist1[Mypoint.X / Xdistance].DPoint.X, ptlist1[Mypoint.X / Xdistance].DPoint.Y, 35, 15);
					doublebufferg.DrawRectangle(pen, rect2);
					doublebufferg.FillRectangle(new SolidBrush(Color.White), rect2);
					doublebufferg.DrawString(ptlist1[Mypoint.X / Xdistance].DData.ToString(), new Font("宋体", 11f, FontStyle.Regular), new SolidBrush(Color.Black), ptlist1[Mypoint.X / Xdistance].DPoint.X, ptlist1[Mypoint.X / Xdistance].DPoint.Y);
				}
				if (ptlist2[Mypoint.X / Xdistance].IsHavaData)
				{
					doublebufferg.DrawLine(pen2, 0, ptlist2[Mypoint.X / Xdistance].DPoint.Y, rect.Width, ptlist2[Mypoint.X / Xdistance].DPoint.Y);
					Rectangle rect3 = new Rectangle(ptlist2[Mypoint.X / Xdistance].DPoint.X, ptlist2[Mypoint.X / Xdistance].DPoint.Y, 35, 15);
					doublebufferg.DrawRectangle(pen2, rect3);
					doublebufferg.FillRectangle(new SolidBrush(Color.White), rect3);
					doublebufferg.DrawString(ptlist2[Mypoint.X / Xdistance].DData.ToString(), new Font("宋体", 11f, FontStyle.Regular), new SolidBrush(Color.Black), ptlist2[Mypoint.X / Xdistance].DPoint.X, ptlist2[Mypoint.X / Xdistance].DPoint.Y);
				}
				doublebufferg.DrawLine(pen, Mypoint.X, 0, Mypoint.X, rect.Height);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same as the overload above, but for a point the caller passes in, leaving Mypoint
		/// unused.
		/// </summary>
		public void DrawDataLine(Color color1, Color color2, PointModel[] ptlist1, PointModel[] ptlist2, Graphics doublebufferg, Rectangle rect, Point point)
		{
			try
			{
				Pen pen = new Pen(color1, 1f);
				pen.DashStyle = DashStyle.Custom;
				pen.DashPattern = new float[2] { 5f, 5f };
				Pen pen2 = new Pen(color2, 1f);
				pen2.DashStyle = DashStyle.Custom;
				pen2.DashPattern = new float[2] { 5f, 5f };
				if (ptlist1[point.X / Xdistance].IsHavaData)
				{
					doublebufferg.DrawLine(pen, 0, ptlist1[point.X / Xdistance].DPoint.Y, rect.Width, ptlist1[point.X / Xdistance].DPoint.Y);
					Rectangle rect2 = new Rectangle(ptlist1[point.X / Xdistance].DPoint.X, ptlist1[point.X / Xdistance].DPoint.Y, 35, 15);
					doublebufferg.DrawRectangle(pen, rect2);
					doublebufferg.FillRectangle(new SolidBrush(Color.White), rect2);
					doublebufferg.DrawString(ptlist1[point.X / Xdistance].DData.ToString(), new Font("宋体", 11f, FontStyle.Regular), new SolidBrush(Color.Black), ptlist1[point.X / Xdistance].DPoint.X, ptlist1[point.X / Xdistance].DPoint.Y);
				}
				if (ptlist2[point.X / Xdistance].IsHavaData)
				{
					doublebufferg.DrawLine(pen2, 0, ptlist2[point.X / Xdistance].DPoint.Y, rect.Width, ptlist2[point.X / Xdistance].DPoint.Y);
					Rectangle rect3 = new Rectangle(ptlist2[point.X / Xdistance].DPoint.X, ptlist2[point.X / Xdistance].DPoint.Y, 35, 15);
					doublebufferg.DrawRectangle(pen2, rect3);
					doublebufferg.FillRectangle(new SolidBrush(Color.White), rect3);
					doublebufferg.DrawString(ptlist2[point.X / Xdistance].DData.ToString(), new Font("宋体", 11f, FontStyle.Regular), new SolidBrush(Color.Black), ptlist2[point.X / Xdistance].DPoint.X, ptlist2[point.X / Xdistance].DPoint.Y);
				}
				doublebufferg.DrawLine(pen, point.X, 0, point.X, rect.Height);
			}
			catch
			{
			}
		}

        /// <summary>
        /// Rows run up from the bottom at height - i, so height 95 with Ydistance 10 gives rows at
        /// 95, 85, ..., 5. Columns run from the left and are drawn where j is a multiple of
        /// Xdistance.
        /// </summary>
        public void DrawWangGe(Pen p, Graphics g, int width, int height)
        {
            for (int i = 0; i < height; i += Ydistance)
            {
                if (i % Ydistance == 0)
                {
                    g.DrawLine(p, 0, height - i, width, height - i);
                }
            }
            for (int j = 0; j < width; j += 1)
            {
                if (j % Xdistance == 0)
                {
                    g.DrawLine(p, j, 0, j, height);
                }
            }
        }
		/// <summary>
		/// xy 1 draws the top x axis from x 45 with a right-pointing arrowhead and xname. 2 draws
		/// the y axis at x 40 from the bottom up to y 34 with an arrowhead and yname. 3 draws both,
		/// and any other value draws nothing.
		/// </summary>
		public void DrawXy(ref Graphics g, PictureBox picbox,int xy, string xname, string yname)
		{
			Pen pen = new Pen(Color.Blue, 2f);
			SolidBrush brush = new SolidBrush(Color.Black);
            if(xy == 1 || xy == 3)
            {
                Point[] points = new Point[3]
                {
                new Point(picbox.Width - 40, 6),
                new Point(picbox.Width - 40, 2),
                new Point(picbox.Width - 35, 4)
                };
                g.DrawLine(pen, 45, 4, picbox.Width - 35, 4);
                g.DrawPolygon(pen, points);
                g.DrawString(xname, new Font("宋体", 9f, FontStyle.Regular), brush, picbox.Width - 30, 5f);
            }
            if(xy == 2 || xy ==3)
            {
                Point[] points2 = new Point[3]
                {
                new Point(38, 36),
                new Point(40, 31),
                new Point(42, 36)
                };
                g.DrawLine(pen, 40, picbox.Height, 40, 34);
                g.DrawPolygon(pen, points2);
                g.DrawString(yname, new Font("宋体", 9f, FontStyle.Regular), brush, 2f, 10f);
            }
		}

		/// <summary>
		/// Ticks span x 37 to 43 across the y axis from DrawXy, rising by Ydistance and staying
		/// below y 36, under the arrowhead. Every fifth tick is thick, blue and labelled ymin + i /
		/// Ydistance: ymin 0 and Ydistance 10 give labels 0, 5 and 10 at 0, 50 and 100 px up.
		/// </summary>
		public void SetYAxis(ref Graphics g, PictureBox picbox, float ymin)
		{
			Pen pen = new Pen(Color.Red, 1f);
			Pen pen2 = new Pen(Color.Blue, 2f);
			SolidBrush brush = new SolidBrush(Color.Black);
			int tickStartX = 37;
			int tickEndX = 43;
			for (int i = 0; i < picbox.Height - 36; i += Ydistance)
			{
				if (i % (Ydistance * 5) == 0)
				{
					g.DrawLine(pen2, tickStartX, picbox.Height - i, tickEndX, picbox.Height - i);
					string s = (ymin + (float)i / (float)Ydistance).ToString();
					// The bottom label is raised 10 px instead of 5, which keeps its text off the
					// lower edge.
					g.DrawString(s, new Font("宋体", 8f, FontStyle.Regular), brush, 2f, picbox.Height - i - ((i == 0) ? 10 : 5));
				}
				else if (i % Ydistance == 0)
				{
					g.DrawLine(pen, tickStartX, picbox.Height - i, tickEndX, picbox.Height - i);
				}
			}
		}

		/// <summary>
		/// Time labels along the top, 50 px apart counting from the right edge. The first is at
		/// offset 100 because the loop starts 60 px in. nowMs is milliseconds into the current
		/// minute, and each label shows nowMs less its own offset's time. With Xdistance 10,
		/// offsets 100, 150 and 200 give 60, 90 and 120 ms before now.
		/// </summary>
		public void SetXAxisValue(ref Graphics g, PictureBox picbox)
		{
			SolidBrush brush = new SolidBrush(Color.Black);
			DateTime now = DateTime.Now;
			// Read once, so every label is based on the same moment; nowMs runs from 0 to 59999.
			int nowMs = now.Second * 1000 + now.Millisecond;
			int labelOffset = 30;
			// Only columns a multiple of 50 px from the right edge get a label, so the box must be
			// wider than 100 px to show any.
			for (int x = picbox.Width - 60; x > 0; x--)
			{
				if ((picbox.Width - x) % 50 == 0)
				{
					// Integer arithmetic, so the product is truncated after the division. A time
					// before the start of this minute is taken from the minute before.
					int ms = nowMs - 30 * (picbox.Width - x) / (Xdistance * 5);
					if (ms < 0) ms += 60000;
					TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, ms);
					// 12 s 345 ms gives "0012" and "0345", which yields "12:34".
					string s = $"{timeSpan.Seconds.ToString("0000").Substring(2, 2)}:{timeSpan.Milliseconds.ToString("0000").Substring(1, 2)}";
					// Places the label at x + 23.
					g.DrawString(s, new Font("宋体", 9f, FontStyle.Regular), brush, labelOffset + x - 7, 1f);
				}
			}
		}

		/// <summary>
		/// Ticks hang from the top, starting at x 45 where the x axis from DrawXy begins, every
		/// Xdistance px, and stop 90 px from the right edge. Every fifth tick is thick and blue
		/// down to y 7, the rest thin and red down to y 6. At Xdistance 10 the thick ticks are 50
		/// px apart, the same spacing as the labels from SetXAxisValue.
		/// </summary>
		public void SetXAxis(ref Graphics g, PictureBox picbox)
		{
			Pen pen = new Pen(Color.Red, 1f);
			Pen pen2 = new Pen(Color.Blue, 2f);
			int tickStartX = 45;
			int tickStartY = 1;
			int tickEndX = 45;
			int tickEndY = 7;
			for (int i = 0; i < picbox.Width - 90; i += Xdistance)
			{
				if (i % (Xdistance * 5) == 0)
				{
					g.DrawLine(pen2, tickStartX + i, tickStartY, tickEndX + i, tickEndY);
				}
				else
				{
					g.DrawLine(pen, tickStartX + i, tickStartY, tickEndX + i, tickEndY - 1);
				}
			}
		}
	}
}

/*
 * Draws one bar for each points quantifier of the first selected unit's DefendHandler, filled in
 * proportion to value over maxValue and labelled "value/max". Awake picks a fill routine from the
 * GUIPlacer direction and alignment. Each pass, the placer lays out the slots, the routine resizes
 * drawRect and textureRect before drawing, and the loop then steps drawRect by the placer offsets.
 */
using UnityEngine;
using WelreNo;

	public class GUIDefendHandlerPointsQuantifier : GUIComponent 
	{
		public GUIPlacer position;
		public Color labelColor;
		
		private GameManager gm;
		
		private Rect drawRect;
		private Rect textureRect;
		
		private ComputeRects computeRects;
		
		public GUIDefendHandlerPointsQuantifier()
		{
			
		}
		
		void Reset()
		{
			position = new GUIPlacer("Points Quantifier");
		}
		
		void Awake()
		{
			gm = Singleton<GameManager>.Instance;
			
			if(position.direction == GUIPlacer.DIRECTION.Horizontal)
			{
				// TopLeftToBottomRight is tested first, so when both alignment flags are set, the
				// left-to-right or top-to-bottom routine is chosen.
				if((position.alignment & GUIPlacer.ALIGNMENT.TopLeftToBottomRight) == GUIPlacer.ALIGNMENT.TopLeftToBottomRight)
				{
					computeRects = HorizontalLTR;
				}
				else if((position.alignment & GUIPlacer.ALIGNMENT.BottomRightToTopLeft) == GUIPlacer.ALIGNMENT.BottomRightToTopLeft)
				{
					computeRects = HorizontalRTL;
				}
			}
			else if(position.direction == GUIPlacer.DIRECTION.Vertical)
			{			
				if((position.alignment & GUIPlacer.ALIGNMENT.TopLeftToBottomRight) == GUIPlacer.ALIGNMENT.TopLeftToBottomRight)
				{
					computeRects = VerticalTTB;
				}
				else if((position.alignment & GUIPlacer.ALIGNMENT.BottomRightToTopLeft) == GUIPlacer.ALIGNMENT.BottomRightToTopLeft)
				{
					computeRects = VerticalBTT;
				}
			}
		}
		
		public override void OnNGNGUI ()
		{
			if(gm.selectionsUnits[0].Count == 0)
			{
				return;
			}
			
			DefendHandler pH = gm.selectionsUnits[0][0].defendHandler;
			
			int i = 0;
			
			position.ProcessLoopData(pH.pointsQuantifiers.Count, ref drawRect);
			
			float rate;
			Color save = GUI.color;
			
			foreach(PointsQuantifier pq in pH.pointsQuantifiers)
			{
				// textureRect is reset to the full texture each pass because each routine sets
				// only some of its fields.
				textureRect.x = 0;
				textureRect.y = 0;
				textureRect.width = 1;
				textureRect.height = 1;					

				// A value of 30 out of 120 gives a rate of 0.25, a quarter-length bar.
				rate = pq.value / (float)pq.maxValue;
				
				computeRects(rate);
				
				GUI.DrawTextureWithTexCoords(drawRect, gm.pointsQuantifiers[pq.index].texture, textureRect, false);
				
				// The colour changes only for the label and is then put back, so later GUI drawing
				// keeps its colour.
				GUI.color = labelColor;
				GUI.Label(drawRect, pq.value + "/" + (float)pq.maxValue);
				GUI.color = save;
			
				drawRect.x += position.xLoop;
				drawRect.y += position.yLoop;
				
				i++;
			}
		}	
				
		private delegate void ComputeRects(float rate);
		
		/// <summary>
		/// The bar grows from the left. A rate of 0.5 shows the left half of the texture over half
		/// the slot.
		/// </summary>
		private void HorizontalLTR(float rate)
		{
			drawRect.width = rate * position.absoluteWidth;	
			
			textureRect.width = rate;
		}
		
		private void HorizontalRTL(float rate)
		{			
			// The bar is anchored to the right edge of its slot by shifting x by the change of
			// width, so the loop offset keeps stepping from that right edge.
			drawRect.x += drawRect.width - rate * position.absoluteWidth;
			drawRect.width = rate * position.absoluteWidth;
						
			// Sampling starts at 1 - rate, so the right-hand part of the texture is shown.
			textureRect.x = 1 - rate;
			textureRect.width = rate;
		}
		
		private void VerticalTTB(float rate)
		{
			drawRect.height = rate * position.absoluteHeight;
			
			// Texture coordinates count y from the bottom, so starting at 1 - rate samples the
			// upper part of the texture for a bar hanging from the top.
			textureRect.y = 1 - rate;
			textureRect.height = rate;
		}
		
		private void VerticalBTT(float rate)
		{
			// The bar grows upward from the bottom of its slot by moving y by the change of
			// height, so the loop offset keeps stepping from that bottom.
			drawRect.y += drawRect.height - rate * position.absoluteHeight;
			drawRect.height = rate * position.absoluteHeight;
			
			// y stays 0, so the lower part of the texture is sampled.
			textureRect.height = rate;
		}
	}

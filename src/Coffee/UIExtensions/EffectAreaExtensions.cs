/*
 * Computes the rectangle a UI effect covers: the graphic's own rect, a unit rect, or the bounds of
 * the mesh vertices. It can then recompute one side to match an aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
	public static class EffectAreaExtensions
	{
		static readonly Rect rectForCharacter = new Rect(0, 0, 1, 1);


		public static Rect GetEffectArea(this EffectArea area, VertexHelper vh, Graphic graphic, float aspectRatio = -1)
		{
			var r = new Rect();

			switch (area)
			{
				case EffectArea.RectTransform:
					r = graphic.rectTransform.rect;
					break;

				case EffectArea.Character:
					r = rectForCharacter;
					break;

				case EffectArea.Fit:
					var v = new UIVertex();
					// Bounds start inverted so the first vertex sets them; with no vertices they
					// stay inverted.
					r.xMin = r.yMin = float.MaxValue;
					r.xMax = r.yMax = float.MinValue;
					for (int i = 0; i < vh.currentVertCount; i++)
					{
						vh.PopulateUIVertex(ref v, i);
						r.xMin = Mathf.Min(r.xMin, v.position.x);
						r.yMin = Mathf.Min(r.yMin, v.position.y);
						r.xMax = Mathf.Max(r.xMax, v.position.x);
						r.yMax = Mathf.Max(r.yMax, v.position.y);
					}

					break;
				default:
					r = graphic.rectTransform.rect;
					break;
			}

			// Only a positive ratio applies, and the longer side is kept while the other is
			// recomputed: 100x200 at ratio 2 gives width 400, and 200x100 at ratio 4 gives height
			// 50.
			if (0 < aspectRatio)
			{
				if (r.width < r.height)
				{
					r.width = r.height * aspectRatio;
				}
				else
				{
					r.height = r.width / aspectRatio;
				}
			}

			return r;
		}
	}
}

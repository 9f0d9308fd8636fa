/*
 * When the panel's depth is outside [min, max], shifts it and every child panel, inactive ones
 * included, by one delta toward the middle, clamping each into range.
 */
using UnityEngine;
using Callavik;

namespace Norvotor
{
	public static class UIPanelHelpers
	{
		public static void ReorderDepth (this UIPanel panel, int min, int max)
		{
			if (panel.depth < min || panel.depth > max) {
				int delta = (min + max) / 2 - panel.depth;
				foreach (UIPanel childPanel in panel.transform.GetComponentsInChildren<UIPanel>(true))
					childPanel.depth = Mathf.Clamp (childPanel.depth + delta, min, max);
			}
		}
	}
}

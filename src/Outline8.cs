/*
 * Outlines a UI graphic with eight shadow copies, one at each combination of -1, 0 and +1 times
 * effectDistance except the centre. The corner copies therefore sit at the full x and y distance
 * diagonally.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Outline8 : ModifiedShadow
{
	public override void ModifyVertices(List<UIVertex> verts)
	{
		if (!IsActive())
			return;
		
		// Nine times the count makes room for the original vertices plus eight copies.
		var count = verts.Count * 9;
		if (verts.Capacity < count)
			verts.Capacity = count;

		var copyCount = verts.Count;
		var start = 0;

		for (var i = -1; i <= 1; i++)
		{
			for (var j = -1; j <= 1; j++)
			{
				if ((i == 0) && (j == 0)) continue;
				var end = start + copyCount;
				ApplyShadow(verts, effectColor, start, end, effectDistance.x * i, effectDistance.y * j);
				start = end;
			}
		}
	}
}

/*
 * Adapts Shadow's mesh hook to a plain vertex list. ModifyMesh pulls the triangle stream into a
 * pooled list, lets subclasses edit it through ModifyVertices, and then rebuilds the mesh from
 * that list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ModifiedShadow : Shadow
{
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;

		var verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);

		ModifyVertices(verts);

		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		// The list goes back to the pool only after the mesh has been rebuilt from it.
		ListPool<UIVertex>.Release(verts);
	}
	public virtual void ModifyVertices(List<UIVertex> verts)
	{

	}
}

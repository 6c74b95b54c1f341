/*
 * Draws a UI outline by stamping shadow copies of the graphic's vertices around concentric rings.
 * ModifyVertices, reached through ModifiedShadow.ModifyMesh, places circleCount rings at even
 * fractions of effectDistance. Ring k holds firstSample + (k - 1) * sampleIncrement copies, and
 * odd rings are turned by half a step. The property setters clamp their values and mark the
 * graphic's vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CircleOutline : ModifiedShadow
{
    public int circleCount
    {
        get
        {
            return this.m_circleCount;
        }
        set
        {
            this.m_circleCount = Mathf.Max(value, 1);
            if (this.graphic != null)
            {
                this.graphic.SetVerticesDirty();
            }
        }
    }

    public int firstSample
    {
        get
        {
            return this.m_firstSample;
        }
        set
        {
            this.m_firstSample = Mathf.Max(value, 2);
            if (this.graphic != null)
            {
                this.graphic.SetVerticesDirty();
            }
        }
    }

    public int sampleIncrement
    {
        get
        {
            return this.m_sampleIncrement;
        }
        set
        {
            this.m_sampleIncrement = Mathf.Max(value, 1);
            if (this.graphic != null)
            {
                this.graphic.SetVerticesDirty();
            }
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;
        var copyCount = verts.Count;

        // This is the sum of an arithmetic series of per-ring copy counts. With the defaults of 2
        // rings, 4 first samples and increment 2, it gives (8 + 2) * 2 / 2 = 10 copies, so the
        // capacity is set to copyCount * 11.
        var sampleTotal = ((this.m_firstSample * 2) + ((this.m_circleCount - 1) * 
                           this.m_sampleIncrement)) * this.m_circleCount / 2;

        var neededCapacity = copyCount * (sampleTotal + 1);
        if (verts.Capacity < neededCapacity)
            verts.Capacity = neededCapacity;

        var start = 0;
        var sampleCount = this.m_firstSample;

        var deltaX = effectDistance.x / circleCount;
        var deltaY = effectDistance.y / circleCount;

        for (var k = 1; k <= m_circleCount; k++)
        {
            var x = deltaX * k;
            var y = deltaY * k;

            var theta = 2.0f * Mathf.PI / sampleCount;
            // Ring 1 is shifted by half a step and ring 2 is not, so copies on neighbouring rings
            // do not line up.
            var offset = (k % 2) * theta * 0.5f;

            for (var i = 0; i < sampleCount; i++)
            {
                var newEnd = start + copyCount;
                // The offset traces an ellipse with radii x and y. Each ApplyShadow call lengthens
                // the list by copyCount vertices, so the next copy starts at newEnd.
                ApplyShadow(verts, effectColor, start, newEnd, x * Mathf.Cos(offset), y * Mathf.Sin(offset));
                start = newEnd;
                offset += theta;
            }
            sampleCount += this.m_sampleIncrement;
        }
    }

    [SerializeField]
    private int m_circleCount = 2;

    [SerializeField]
    private int m_firstSample = 4;

    [SerializeField]
    private int m_sampleIncrement = 2;
}

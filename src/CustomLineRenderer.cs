using UnityEngine;

/// <summary>
/// Keeps a line as a list of vertices, with the LineRenderer calls: SetVertexCount, SetWidth and
/// SetPosition. The width runs from the start width at the first vertex to the end width at the
/// last.
/// </summary>
public class CustomLineRenderer : MonoBehaviour {
	public float startWidth = 1;
	public float endWidth = 1;

	public CustomLineVertex[] vertices { get; private set; }

	/// <summary>
	/// Vertices already set keep their values; new ones start at the origin.
	/// </summary>
	public void SetVertexCount(int count)
	{
		CustomLineVertex[] v = new CustomLineVertex[count];
		for (int i = 0; i < count; i++)
			v[i] = (vertices != null && i < vertices.Length) ? vertices[i] : new CustomLineVertex();
		vertices = v;
		UpdateWidths();
	}

	public void SetWidth(float start, float end)
	{
		startWidth = start;
		endWidth = end;
		UpdateWidths();
	}

	public void SetPosition(int index, Vector3 position)
	{
		vertices[index].position = position;
	}

	void UpdateWidths()
	{
		if (vertices == null)
			return;
		for (int i = 0; i < vertices.Length; i++)
			vertices[i].width = vertices.Length > 1 ? startWidth + (endWidth - startWidth) * i / (vertices.Length - 1) : startWidth;
	}
}

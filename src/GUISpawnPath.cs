/*
 * Builds one hidden path object per spawn point, tracing the orders of that spawn's first salve,
 * and shows or hides it on request. m_Spawns and m_Paths are parallel lists, so a spawn's index in
 * one finds its path in the other. AddPath ignores a spawn already listed, and Show and Hide do
 * nothing for an unknown spawn.
 */
using UnityEngine;

using WelreNo;

public class GUISpawnPath : MonoBehaviour {
	//Public
	public GameObject				m_PathObject;
	//private
	private GameObject				m_PathLightObject;

	private float					m_TimeBetweenLight;

	private int						m_LightCount;

	System.Collections.Generic.List<GameObject> m_Paths;
	System.Collections.Generic.List<GameObject> m_Spawns;

	void Awake()
	{
		m_Paths = new System.Collections.Generic.List<GameObject>();
		m_Spawns = new System.Collections.Generic.List<GameObject>();

		System.Collections.Generic.List<GameObject> aSpawns = Singleton<GameManager>.Instance.GetComponent<DataManagerSpawnPoint>().m_pSpawnsPoints;
		for (int i = 0; i < aSpawns.Count; i++)
			AddPath(aSpawns[i].GetComponent<SpawnManager>().salves[0].orders, aSpawns[i]);
	}
	public void AddPath(System.Collections.Generic.List<Order> paths, GameObject spawn)
	{
		if (!m_Spawns.Contains(spawn))
		{
			GameObject pathobj = (GameObject)Object.Instantiate(m_PathObject);
			pathobj.transform.position = new Vector3(0, 0, 0);
			CustomLineRenderer r = pathobj.GetComponent<CustomLineRenderer>();
			r.SetVertexCount(paths.Count);

			r.SetWidth(0.4f, 0.4f);

			for (int i = 0; i <  paths.Count; i++)
			{
				Vector3 pos = paths[i].position;
				// Each point is raised half a unit, e.g. an order at y 0 is drawn at y 0.5.
				pos.y += 0.5f ;
				r.SetPosition(i, pos);
			}
            // The path's light runs along the same orders.
            pathobj.GetComponentInChildren<LightPathSystem>().Init(paths);
            pathobj.SetActive(false);
			m_Paths.Add(pathobj);
			m_Spawns.Add(spawn);
		}

	}

	public void HidePath(GameObject spawn)
	{
		int index = m_Spawns.IndexOf(spawn);
		if(index != -1)
		{
			m_Paths[index].SetActive(false);
		}
	}
	public void ShowPath(GameObject spawn)
	{
		int index = m_Spawns.IndexOf(spawn);
		if(index != -1)
		{
			m_Paths[index].SetActive(true);
			// Showing the path also calls Starting on its light system, each time it is shown.
			m_Paths[index].GetComponentInChildren<LightPathSystem>().Starting();
		}
	}
}

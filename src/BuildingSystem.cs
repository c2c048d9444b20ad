/*
 * One building of a capturable group. It finds its highlightable mesh, its turret slots and a
 * highlight plane, and shows or hides them when the parent BuildingsSystem asks. Mouse hover is
 * passed up to the parent, so the whole group lights together. On capture it turns the plane blue
 * and unlocks the reward that its Capture component selects.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class BuildingSystem : MonoBehaviour
{
    public bool m_bCapture;
    public GameObject[] m_pTuretPosition;

    private HighlightableObject m_pHighLightObject;
    private GameObject m_pHighLightPlane;

    private bool m_bMouseOver;

    void Start()
    {
        m_bMouseOver = false;
        int count = this.transform.GetChildCount();
        bool tagMeshFind = false;

        // Only the first child tagged mesh is used; without one an error is logged and
        // m_pHighLightObject stays null.
        for(int i = 0; !tagMeshFind && (i < count); i++)
        {
            GameObject obj = this.transform.GetChild(i).gameObject;
            if (obj.tag == "mesh")
            {
                tagMeshFind = true;

                if (obj.GetComponent<HighlightableObject>() == null)
                {
                    obj.AddComponent<HighlightableObject>();
                }

                m_pHighLightObject = obj.GetComponent<HighlightableObject>();
            }
        }
        if (!tagMeshFind)
        {
            Debug.LogError("No mesh set on the Building" + this.name + " (Please check that tag \"mesh\" are set to the mesh object)");
        }
        // Turret slots are the children tagged turetPosition, kept in child order.
        List<GameObject> tmpPositionObject = new List<GameObject>();
        for (int i = 0; i < count; i++ )
        {
            GameObject obj = this.transform.GetChild(i).gameObject;
            if (obj.tag == "turetPosition")
            {
                tmpPositionObject.Add(obj);
            }

        }
        m_pTuretPosition = new GameObject[tmpPositionObject.Count];
        for(int i = 0; i < tmpPositionObject.Count; i++)
        {
            m_pTuretPosition[i] = tmpPositionObject[i];
        }

		// Reuses a child named HighLight, or else instantiates the HighLight prefab from Resources
		// and sets it 7.5 units below the building.
		if (this.transform.FindChild("HighLight") !=  null)
		{
			m_pHighLightPlane = this.transform.FindChild("HighLight").gameObject;
		}
		else
		{
	        m_pHighLightPlane = (GameObject)Instantiate(Resources.Load("HighLight"));
	        m_pHighLightPlane.transform.parent = this.transform;
	        m_pHighLightPlane.transform.localPosition = new Vector3(0,-7.5f,0);
		}
    }

    public void Show()
    {
        // Does nothing once captured; the mesh outline is lit only for the main building.
        if (!m_bCapture)
        {
            m_pHighLightPlane.SetActive(true);
            if(this.GetComponent<Capture>().m_bMainBuilding && m_pHighLightPlane != null)
            {
                this.m_pHighLightObject.ConstantOn(Color.yellow);
            }
        }
    }
    public void Hide()
    {
        if (!m_bCapture)
        {
            m_pHighLightPlane.SetActive(false);
            if(this.GetComponent<Capture>().m_bMainBuilding && m_pHighLightPlane != null)
            {
                this.m_pHighLightObject.ConstantOff();
            }
        }
    }

    void OnMouseOver()
    {
        // The flag makes the parent light the group once per hover rather than on every frame
        // OnMouseOver is sent; the parent must carry a BuildingsSystem.
        if(!m_bMouseOver)
        {
            m_bMouseOver = true;
            this.transform.parent.gameObject.GetComponent<BuildingsSystem>().ShowHighLightBuildings();
        }

    }

    void OnMouseExit()
    {
        m_bMouseOver = false;
        this.transform.parent.gameObject.GetComponent<BuildingsSystem>().HideHighLightBuildings();
    }

    void ShowTuretPosition()
    {
        // Hides the building highlight and shows only the slots that have no turret yet.
        Hide();
        for (int i = 0; i < m_pTuretPosition.Length; i++)
        {
            if (m_pTuretPosition[i] != null && !m_pTuretPosition[i].GetComponent<BuildingPosition>().m_pTuret)
            {
                m_pTuretPosition[i].GetComponent<BuildingPosition>().show();
            }
        }
    }

    void StopShowTuretPosition()
    {
        Show();
        for (int i = 0; i < m_pTuretPosition.Length; i++)
        {
            if (m_pTuretPosition[i] != null && !m_pTuretPosition[i].GetComponent<BuildingPosition>().m_pTuret)
            {
                m_pTuretPosition[i].GetComponent<BuildingPosition>().hide();
            }
        }
    }

    public void Captured()
    {    
        // The zone's captureFinish calls this again after the Capture's message; the second call
        // would look for the radar's fog once it is off.
        if (this.m_bCapture)
            return;
        Hide();
        this.m_bCapture = true;

        // The plane is found or created as in Start, then shown with the blue material on each of
        // its children.
        if (this.transform.FindChild("HighLight") != null)
        {
            m_pHighLightPlane = this.transform.FindChild("HighLight").gameObject;
        }
        else
        {
            m_pHighLightPlane = (GameObject)Instantiate(Resources.Load("HighLight"));
            m_pHighLightPlane.transform.parent = this.transform;
            m_pHighLightPlane.transform.localPosition = new Vector3(0, -7.5f, 0);
        }

        m_pHighLightPlane.SetActive(true);
        int count = m_pHighLightPlane.transform.GetChildCount();
        for (int i = 0; i < count; i++)
        {
            GameObject obj = m_pHighLightPlane.transform.GetChild(i).gameObject;
            obj.GetComponent<Renderer>().material = (Material)Resources.Load("MaterialHighLight/HighLightBlue");
        }
        m_pHighLightObject.FlashingOff();
        // One reward applies, checked in this order: resource income is enabled, or for a radar
        // building the FogOfWar object found by name is switched off, or else every child of each
        // turret slot is activated.
        if (this.GetComponent<Capture>().ProductRessource)
        {
			this.GetComponent<IncomesOverTime>().enabled = true;
        }
        else if (this.GetComponent<Capture>().radarBuilding)
        {
            GameObject.Find("FogOfWar").SetActive(false);
        }
        else
        {
            for (int i = 0; i < m_pTuretPosition.Length; i++)
            {
                if (m_pTuretPosition[i] != null)
                {
                    for (int j = 0; j < m_pTuretPosition[i].transform.GetChildCount(); j++)
                    {
                        m_pTuretPosition[i].transform.GetChild(j).gameObject.SetActive(true);
                    }
                }
            }
        }
        this.m_pHighLightObject.enabled = false;
    }

    public void ShowCanCapture()
    {
        // Marks the building as capturable by putting the white material on the plane's children;
        // only the main building shows it.
        if(m_pHighLightPlane != null && GetComponent<Capture>().m_bMainBuilding)
        {
            m_pHighLightPlane.SetActive(true);
            int count = m_pHighLightPlane.transform.GetChildCount();
            for(int i = 0; i < count; i++)
            {
			GameObject obj = m_pHighLightPlane.transform.GetChild(i).gameObject;
			obj.GetComponent<Renderer>().material = (Material)Resources.Load("MaterialHighLight/HighLightWhite");
            }
        }
    }

    public void Flasing()
    {
        // Starts a yellow and black flash on the mesh outline, for the main building only.
        if(GetComponent<Capture>().m_bMainBuilding)
        {
            m_pHighLightObject.FlashingParams(Color.yellow, Color.black, 1.0f);
            m_pHighLightObject.FlashingOn();
        }
    }
}

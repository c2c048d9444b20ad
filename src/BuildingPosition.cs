/*
 * A slot on a building where one turret can be built. Its first child carries the highlight, and
 * its SphereCollider is on while the slot is shown or still free.
 */
using UnityEngine;
using WelreNo;

public class BuildingPosition : MonoBehaviour
{
    public bool m_pTuret;
    private HighlightableObject m_pHightlightObject;

	// Use this for initialization
	void Start ()
    {
        // Adds a HighlightableObject to the first child if it lacks one; the slot needs at least
        // one child.
        if(transform.GetChild(0).gameObject.GetComponent<HighlightableObject>() == null)
        {
            transform.GetChild(0).gameObject.AddComponent<HighlightableObject>();
        }
        m_pHightlightObject = transform.GetChild(0).gameObject.GetComponent <HighlightableObject>();
	}

    public void CreateTurret(GameObject turetS)
    {
        // The flag allows one turret per slot; the turret is placed at the slot and parented to
        // it.
        if(!m_pTuret)
        {
            GameObject turetCreate = (GameObject)Instantiate(turetS);

            turetCreate.transform.position = transform.position;
            turetCreate.transform.parent = transform;

            m_pTuret = true;
            gameObject.GetComponent<SphereCollider>().enabled = false;
            hide();

        }
    }

    public void show()
    {
        m_pHightlightObject.ConstantOn(Color.yellow);
        gameObject.GetComponent<SphereCollider>().enabled = true;
    }

    public void hide()
    {
        m_pHightlightObject.ConstantOff();
        // The collider stays on while the position is free, so that it can still be built on.
        gameObject.GetComponent<SphereCollider>().enabled = !m_pTuret;

    }

}

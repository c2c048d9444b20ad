/*
 * Swaps a unit's renderers between an invisible and a visible material according to a state flag.
 * Update checks the flag every frame and assigns the matching sharedMaterial to every renderer in
 * meshes. When the unit's states change, entering the state turns off the highlight's flashing and
 * constant glow; otherwise GlobalHooks.OnSelection is called.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class InvisibleState : MonoBehaviour
{
	[CustomSettingFlags(CustomSetting.State)]
    public int invisibleState;
    public Renderer[] meshes;
    public Shader shader;
    public Material invisibleMaterial;
    public Material visibleMaterial;
    private Material[] invisibleMaterials;
    private Material[] usedMaterials;
    private Unit u;
    public LightHeroesSystem lhs;
    public HighlightableObject m_Ho;
		
    // Use this for initialization
    void Start()
    {
		GetComponent<Unit>().hooks.onStatesChangeDelegate += OnUnitStatesChange;
        u = GetComponent<Unit>();
    }

    // Update is called once per frame
    void Update()
    {
        // invisibleState is a bit mask, and any bit it shares with the unit's states counts. For
        // example, mask 4 with states 6 gives invisible.
        if ((u.states & invisibleState) != 0)
        {
            int i = 0;
            foreach (Renderer mesh in meshes)
            {
                mesh.sharedMaterial = invisibleMaterial;
                ++i;
            }
        }
        else
        {
            int i = 0;
            foreach (Renderer mesh in meshes)
            {
                mesh.sharedMaterial = visibleMaterial;
                ++i;
            }
			
        }
	}
	
	void OnUnitStatesChange(Unit u)
	{
        if ((u.states & invisibleState) != 0) {
            m_Ho.FlashingOff();
            m_Ho.ConstantOff();
        }
        else
            GlobalHooks.OnSelection();
	}
}

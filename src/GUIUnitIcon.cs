using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Components: Unit Icon
/// <para>Display the 3d object of the selected unit</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitIcon : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;
    /// <summary>
    /// The prefab that will be used in the Viewport
    /// </summary>
    public GameObject cameraModel;
    /// <summary>
    /// The material that will be used in the Viewport
    /// </summary>
    public Material material;

    private GameManager gm;
    private GameObject cameraInstance;
    private Rect rect;

    //transform cache
    private Vector3 cameraPosition;
    private Quaternion cameraRotation;
    private Vector3 cameraScale;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Icon");
    }
    
    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void Awake()
    {
        gm = Singleton<GameManager>.Instance;
        // The viewport rect is computed once here, so later screen resizes do not move the camera
        // viewport.
        position.ProcessLoopData(1, ref rect);

        // The prefab's local transform is cached so it can be reapplied each time the camera is
        // parented to a new unit.
        cameraPosition = cameraModel.transform.localPosition;
        cameraRotation = cameraModel.transform.localRotation;
        cameraScale = cameraModel.transform.localScale;

        GenerateCamera();

        GlobalHooks.onSelectionDelegate += OnSelection;
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void OnDestroy()
    {
        GlobalHooks.onSelectionDelegate -= OnSelection;
    }

    /// <summary>
    /// Hooks function
    /// </summary>
    private void OnSelection()
    {
        // The clone can be destroyed together with a unit it was parented to, so it is recreated
        // on demand.
        if (cameraInstance == null)
            GenerateCamera();

        if (gm.selectionsUnits[0].Count > 0 && gm.selectionsUnits[0][0])
        {
            cameraInstance.SetActive(true);
            cameraInstance.transform.parent = gm.selectionsUnits[0][0].transform;

            cameraInstance.transform.localPosition = cameraPosition;
            cameraInstance.transform.localRotation = cameraRotation;
            cameraInstance.transform.localScale = cameraScale;
        }
        else
        {
            cameraInstance.SetActive(false);
            // Unparenting keeps the camera alive when the previously selected unit is destroyed.
            cameraInstance.transform.parent = null;
        }
    }

    private void GenerateCamera()
    {
        //Generate a clone of the camera
        cameraInstance = Instantiate(cameraModel) as GameObject;
        cameraInstance.SetActive(false);
        // IMGUI measures y from the top while camera viewports measure from the bottom in 0..1, so
        // y is flipped: a rect at y=0 with height 0.25*Screen.height gives viewport y 0.75.
        cameraInstance.camera.rect = new Rect(rect.x / Screen.width,
                                      1 - ((rect.y / Screen.height) + (rect.height / Screen.height)),
                                      rect.width / Screen.width,
                                      rect.height / Screen.height);
    }

}

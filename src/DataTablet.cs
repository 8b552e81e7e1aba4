/*
 * Keeps the investigation data's target list fed from extract-data events, seeding it with the
 * airship entry at startup. Each press of the toggle key flips an open flag and broadcasts the new
 * value.
 */
using UnityEngine;

public class DataTablet : MonoBehaviour
{
    [SerializeField] private KeyCode toggleKey = KeyCode.Tab;
    [SerializeField] private InvestigationTargetData airshipData;
    [SerializeField] private InvestigationData data;

    [SerializeField] private ScriptEventExtractData extractDataEvent;
    [SerializeField] private ScriptEventBool onToggle;

    private bool isOpen;

    private void Awake()
    {
        isOpen = false;

        extractDataEvent.Event += OnExtractData;
        // Init runs before the first add, so the airship entry is added after whatever Init leaves
        // in Targets.
        data.Init();
        OnExtractData(airshipData);
    }

    private void OnExtractData(InvestigationTargetData target)
    {
        data.Targets.Add(target);
    }

    private void Update()
    {
        if(Input.GetKeyDown(toggleKey))
        {
            isOpen = !isOpen;
            onToggle.Fire(isOpen);
        }
    }
}

/*
 * Shows a panel listing every investigation target with its coordinates and its distance from the
 * player. A ScriptEventBool opens and closes the panel. The text is rebuilt only when the panel
 * opens, so the figures stay fixed while it is open.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class DataTabletUi : MonoBehaviour
{
    [SerializeField]
    private InvestigationData data;
    [SerializeField]
    private GameObject rootObject;
    [SerializeField]
    private TMP_Text text;
    [SerializeField]
    private ScriptEventBool onToggle;
    [SerializeField]
    private CoordinateSystem coordinateSystem;
    [SerializeField]
    private Transform playerTransform;
    private void Awake()
    {
        SetVisible(false);
        text.text = "No Data";
        onToggle.Event += SetVisible;
    }

    void SetVisible(bool state)
    {
        rootObject.SetActive(state);
        if (state)
        {
            UpdateText();
        }
    }

    void UpdateText()
    {
        StringBuilder sb = new StringBuilder();
        foreach (var target in data.Targets)
        {
            float distance = (playerTransform.position - target.Transform.position).magnitude;
            // Each line reads like [21°30'00" S 127°00'00" E]\tName (42m), with the distance
            // rounded to whole metres.
            sb.AppendLine($"[{coordinateSystem.WorldPositionToGPS(target.Transform.position)}]\t{target.Name} ({distance:f0}m)");
        }
        text.text = sb.ToString();
    }
}

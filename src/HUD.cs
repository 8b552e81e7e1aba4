/*
 * Drives the player's on-screen display: the interaction prompt, jump-jet cooldown bar, oxygen
 * bar, timed hints and a debug readout. Apart from the debug text and the key toggles, everything
 * reacts to events: static PlayerInteraction events, ScriptableObject event assets and the JumpJet
 * cooldown event. Awake subscribes to all of them and OnDestroy removes them. Sitting hides the
 * whole HUD root and standing shows it again. Update refreshes the debug text, handles the help
 * and debug keys and closes an expired hint. FixedUpdate keeps the horizontal velocity that the
 * debug text reads.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [SerializeField]
    private GameObject hudRoot;
    [SerializeField]
    GameObject interactUi;
    [SerializeField]
    TextMeshProUGUI interactUiText;
    [SerializeField]
    JumpJet jumpJet;
    [SerializeField]
    Image jumpJetBar;
    [SerializeField]
    Image oxygenBar;
    [SerializeField]
    Breathing breathing;
    [SerializeField]
    GameObject debugUiRoot;
    [SerializeField]
    GameObject helpUi;
    [SerializeField]
    GameObject hintUi;
    [SerializeField]
    TextMeshProUGUI hintText;
    [SerializeField]
    float hintDisplayDuration = 3;
    /// <summary>
    /// Time on the timeSinceLevelLoad clock after which Update hides the hint; each new hint pushes
    /// it forward.
    /// </summary>
    float hintCloseTime;

    [Header("Events")]
    [SerializeField]
    ScriptEventSitting sittingEvents;
    [SerializeField]
    ScriptEventString showHint;
    [SerializeField]
    ScriptEventFloat onOxygenChange;
    
    [Header("debug")]
    [SerializeField]
    TextMeshProUGUI debugUi;
    [SerializeField]
    new Rigidbody rigidbody;
    [SerializeField]
    KeyCode toggleHelpKey;
    [SerializeField]
    KeyCode toggleDebugKey;
    Vector3 velocityFlat;
    [SerializeField]
    Wind wind;

    void Awake()
    {
        HideInteractBox();
        // Static events and event assets outlive the scene, so OnDestroy unsubscribes from them.
        PlayerInteraction.OnTargetChange += ShowInteractBox;
        PlayerInteraction.OnLoseTarget += HideInteractBox;
        sittingEvents.StandEvent += OnStand;
        sittingEvents.SitEvent += OnSit;
        jumpJet.StartCoolDown += ShowJumpJetCoolDown;
        // The bar stays empty until a cooldown begins.
        jumpJetBar.fillAmount = 0;
        showHint.Event += ShowHint;
        hintUi.SetActive(false);
        onOxygenChange.Event += OnOxygenChange;
        debugUiRoot.SetActive(false);
    }

    void OnDestroy()
    {
        PlayerInteraction.OnTargetChange -= ShowInteractBox;
        PlayerInteraction.OnLoseTarget -= HideInteractBox;
        sittingEvents.StandEvent -= OnStand;
        sittingEvents.SitEvent -= OnSit;
        jumpJet.StartCoolDown -= ShowJumpJetCoolDown;
        showHint.Event -= ShowHint;
        onOxygenChange.Event -= OnOxygenChange;
    }

    private void OnOxygenChange(float amount)
    {
        oxygenBar.fillAmount = amount;
    }

    void ShowHint(string msg)
    {
        hintUi.SetActive(true);
        hintText.text = msg;
        // With the default duration of 3, a hint shown at 10 s stays up until Update sees a time
        // past 13 s; a second hint replaces the text and restarts the count.
        hintCloseTime = Time.timeSinceLevelLoad + hintDisplayDuration;
    }

    private void OnSit(DriverSeat seat)
    {
        EnterDrivingState();
    }

    private void OnStand(DriverSeat seat)
    {
        ExitDrivingState();
    }

    void ShowJumpJetCoolDown(float duration)
    {
        StartCoroutine(JumpJetCoolDown(duration));
    }

    /// <summary>
    /// Drains the bar from full to empty over the duration, once per frame: with duration 2, the
    /// fill is 0.75 after 0.5 s. A second cooldown starts a parallel coroutine, and both write the
    /// bar until each ends.
    /// </summary>
    IEnumerator JumpJetCoolDown(float duration)
    {
        var timeLeft = duration;
        while (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            jumpJetBar.fillAmount = timeLeft / duration;
            yield return null;
        }
    }
    
    void ShowInteractBox(IInteractive interact)
    {
        interactUi.SetActive(true);
        interactUiText.text = interact.InteractMessage;
    }

    void HideInteractBox()
    {
        interactUi.SetActive(false);
    }

    public void EnterDrivingState()
    {
        hudRoot.SetActive(false);
    }

    public void ExitDrivingState()
    {
        hudRoot.SetActive(true);
    }

    void Update()
    {
        // Built every frame, whether or not the debug panel is visible.
        debugUi.text = $"Velocity: {rigidbody.velocity}\n" +
                       $"Angular: {rigidbody.angularVelocity}\n" +
                       $"Altitude: {rigidbody.position.y.ToString("f2")}" +
                       $"\nLandSpeed: {velocityFlat.magnitude.ToString("f2")}" +
                       $"\n\n" +
                       $"Wind Direction: {wind.CurrentWindDirection}\n" +
                       $"Wind Speed: {wind.CurrentWindStrength.ToString("f2")}\n" +
                       $"Wind Torque: {wind.CurrentTorque}\n\n" +
                       $"O²: {breathing.timeLeft.ToString("f1")}s | Volume count = {breathing.volumeCount}";
        if (Input.GetKeyDown(toggleHelpKey))
        {
            helpUi.SetActive(!helpUi.activeSelf);
        }
        if (Input.GetKeyDown(toggleDebugKey))
        {
            debugUiRoot.SetActive(!debugUiRoot.activeSelf);
        }

        if (hintUi.activeSelf && hintCloseTime< Time.timeSinceLevelLoad)
        {
            hintUi.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Dropping the vertical part leaves ground speed: velocity (3, 4, 4) gives (3, 0, 4) and a
        // LandSpeed of 5.
        velocityFlat = rigidbody.velocity;
        velocityFlat.y = 0;
    }
}

/*
 * While installed in a component slot, the panel generates energy every frame and adds it to the
 * slot's PowerManager. Output is the peak rate scaled by how many test points are shaded from the
 * sun and by a curve over the panel's dirtiness. The result is stored as an absolute value and as
 * a fraction of the peak, and announced through OnOutputChanged.
 */
using System;
using UnityEngine;

namespace Airship
{
    
    public class SolarPanel : AirshipComponent
    {
        [Header("Solar Panel")]
        [SerializeField] private float peakOutputRate = 10f;
        [SerializeField] private Transform[] shadeTestPoints;
        [SerializeField] private float fullShadeOutputMultiplier = 0.25f;
        [SerializeField] private float shadeSpherCastRadius = 0.25f;

        [Header("Dirtiness")]
        [SerializeField] private Dirtyable dirtyable;
        [SerializeField] private AnimationCurve dirtyOutputMultiplier;

        public float CurrentOutput { get; private set; }
        public float CurrentOutputPercent { get; private set; }

        /// <summary>
        /// Raised every frame while installed, even when the output has not changed.
        /// </summary>
        public event Action<float> OnOutputChanged;

        protected override void Start()
        {
            base.Start();
        }


        public override void PutInSlot(ItemSlot slot)
        {
            base.PutInSlot(slot);
        }

        private void Update()
        {
            if (IsInComponentSlot)
            {
                // Energy Calculations
                float multiplier = GetShadeMultiplier();
                // The dirt curve's value multiplies the shade factor, so a curve reaching 0 stops
                // output completely.
                multiplier *= dirtyOutputMultiplier.Evaluate(dirtyable.DirtinessNormalized);
                // A multiplier of zero or below yields zero output, so the panel never removes
                // energy.
                if (multiplier > 0)
                {
                    CurrentOutput = peakOutputRate * multiplier;
                    // This fraction equals the combined multiplier, for example 0.625 when the
                    // panel is partly shaded and clean.
                    CurrentOutputPercent = CurrentOutput / peakOutputRate;
                    componentSlot.PowerManager.AddEnergy(CurrentOutput * Time.deltaTime);
                }
                else
                {
                    CurrentOutput = 0;
                    CurrentOutputPercent = 0;
                }


                // Update effects
                OnOutputChanged?.Invoke(CurrentOutput);
            }
        }

        private float GetShadeMultiplier()
        {
            int shadeCount = 0;
            foreach(var testPoint in shadeTestPoints)
            {
                // A test point counts as shaded when a sphere cast along the negated SunDirection
                // hits any collider.
                if(Physics.SphereCast(testPoint.position, shadeSpherCastRadius, -AtmosphereManager.SunDirection, out RaycastHit hitInfo))
                {
                    shadeCount++;
                }
            }
            // Interpolates from 1 down to fullShadeOutputMultiplier by the shaded fraction. With 4
            // points, 2 shaded and the default 0.25, this gives Lerp(1, 0.25, 0.5) = 0.625, or
            // 6.25 output at the default peak of 10.
            return Mathf.Lerp(1, fullShadeOutputMultiplier, (float)shadeCount / shadeTestPoints.Length);
        }

        private void OnDrawGizmosSelected()
        {
            foreach(var testPoint in shadeTestPoints)
            {
                Gizmos.DrawWireSphere(testPoint.position, shadeSpherCastRadius);
            }
        }
    }

}

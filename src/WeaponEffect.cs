/*
 * Dresses a weapon by level: each Build first hides the glow, star and lightning particle systems,
 * then sets the weapon material's emission brightness and turns on higher tiers, glow from level
 * 4, stars from 7 and lightning at exactly 10, each emitting from the weapon's mesh. The two
 * overloads differ only in where the mesh and material come from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class WeaponEffect : MonoBehaviour {    
    [SerializeField]
    private ParticleSystem glow;

    [SerializeField]
    private ParticleSystemRenderer glowRenderer;

    [SerializeField]
    private ParticleSystem star;

    [SerializeField]
    private ParticleSystem lightning;

    /// <summary>
    /// Emission brightness by level: 0 and 1 give 50/255, 2 gives 100/255, 3 and above 150/255.
    /// </summary>
    private List<float> colorValueList = new List<float>() { (50f / 255f), (50f / 255f), (100f / 255f), (150f / 255f) };
    /// <summary>
    /// Particle modules are structs that write through to their system, so setting a property on
    /// these copies changes the system.
    /// </summary>
    private ParticleSystem.EmissionModule glowEmissionModule;
    private ParticleSystem.ShapeModule glowShapeModule;
    /// <summary>
    /// Glow emission rate: level 4 gives 10, 5 gives 20, 6 and above 40.
    /// </summary>
    private List<float> glowValueList = new List<float>() { 10f, 20f, 40f };
    private ParticleSystem.MainModule starMainModule;
    private ParticleSystem.ShapeModule starShapeModule;
    /// <summary>
    /// Star start size: level 7 gives 0.05, 8 gives 0.1, 9 and above 0.15.
    /// </summary>
    private List<float> starValueList = new List<float>() { 0.05f, 0.1f, 0.15f };
    private ParticleSystem.ShapeModule lightningShapeModule;

    public void Build(GameObject weapon, int weaponLevel) {
        glow.gameObject.SetActive(false);
        star.gameObject.SetActive(false);
        lightning.gameObject.SetActive(false);

        Mesh mesh = weapon.GetComponent<MeshFilter>().mesh;

        // Negative levels leave the material alone and fail every later check, so they show no
        // effects.
        if (weaponLevel >= 0) {
            MeshRenderer mr = weapon.GetComponent<MeshRenderer>();

            float H = 0;
            float S = 0;
            float V = 0;
            // Keeps hue and saturation, replacing only brightness; level 2 sets V to 100/255.
            Color.RGBToHSV(mr.material.GetColor("_EmissionColor"), out H, out S, out V);

            mr.material.SetColor("_EmissionColor", Color.HSVToRGB(H, S, colorValueList[weaponLevel >= 3 ? 3 : weaponLevel]));
        }

        if (weaponLevel >= 4) {
            glow.gameObject.SetActive(true);
            glowEmissionModule = glow.emission;
            // Level 5: 5 minus 4 is 1, giving rate 20.
            glowEmissionModule.rateOverTime = glowValueList[weaponLevel - 4 >= 2 ? 2 : (weaponLevel - 4)];
            glowRenderer.mesh = mesh;
        }

        if (weaponLevel >= 7) {
            star.gameObject.SetActive(true);
            starMainModule = star.main;
            starMainModule.startSize = starValueList[weaponLevel - 7 >= 2 ? 2 : (weaponLevel - 7)];
            starShapeModule = star.shape;
            starShapeModule.mesh = mesh;
        }

        // Equality, not a threshold: levels above 10 get glow and stars but no lightning.
        if (weaponLevel == 10) {
            lightning.gameObject.SetActive(true);
            lightningShapeModule = lightning.shape;
            lightningShapeModule.mesh = mesh;
        }
    }

    public void Build(SkinnedMeshRenderer weapon, int weaponLevel) {
        glow.gameObject.SetActive(false);
        star.gameObject.SetActive(false);
        lightning.gameObject.SetActive(false);

        Mesh mesh = weapon.sharedMesh;

        if (weaponLevel >= 0) {
            float H = 0;
            float S = 0;
            float V = 0;
            Color.RGBToHSV(weapon.material.GetColor("_EmissionColor"), out H, out S, out V);

            weapon.material.SetColor("_EmissionColor", Color.HSVToRGB(H, S, colorValueList[weaponLevel >= 3 ? 3 : weaponLevel]));
        }

        if (weaponLevel >= 4) {
            glow.gameObject.SetActive(true);
            glowEmissionModule = glow.emission;
            glowEmissionModule.rateOverTime = glowValueList[weaponLevel - 4 >= 2 ? 2 : (weaponLevel - 4)];
            glowRenderer.mesh = mesh;
        }

        if (weaponLevel >= 7) {
            star.gameObject.SetActive(true);
            starMainModule = star.main;
            starMainModule.startSize = starValueList[weaponLevel - 7 >= 2 ? 2 : (weaponLevel - 7)];
            starShapeModule = star.shape;
            starShapeModule.mesh = mesh;
        }

        if (weaponLevel == 10) {
            lightning.gameObject.SetActive(true);
            lightningShapeModule = lightning.shape;
            lightningShapeModule.mesh = mesh;
        }
    }
}

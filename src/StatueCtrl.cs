/*
 * Copies the power, fire rate, recoil and stability values of statues[index] into the four
 * matching sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatueCtrl : MonoBehaviour {
    public UISlider power;
    public UISlider fireRate;
    public UISlider recoil;
    public UISlider stabilety;

    public Statue[] statues;

    public void UpdateShow(int index)
    {
        power.value = statues[index].power;
        fireRate.value = statues[index].fireRate;
        recoil.value = statues[index].recoil;
        stabilety.value = statues[index].stabilety;
    }
}

using UnityEngine;

/// <summary>
/// One skin on the CharacterSlider: its place on the slider's axis, its main or side pose, and its
/// turn while shown.
/// </summary>
public class Skin : MonoBehaviour {

    public int index;
    public bool forPlay;
    public float ColSize;

    CharacterSlider dad;
    Vector3 startRotation;

    public void setDad (CharacterSlider slider) {
        dad = slider;
    }

    public void setX (float x) {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// The centred skin becomes main. The previous main skin steps back to StartPick's side pose, and
    /// setMain runs only on the change, since it restarts the slider's animation.
    /// </summary>
    public void getUp () {
        GameObject main = dad.getMainSkin();
        if (main != gameObject) {
            Transform old = main.transform;
            old.localPosition = new Vector3(old.localPosition.x, -0.49f, -1.75f);
            old.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            dad.setMain(this);
        }
        transform.localPosition = new Vector3(transform.localPosition.x, 0, -0.75f);
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void startRot () {
        startRotation = transform.localEulerAngles;
    }

    /// <summary>
    /// Yaw is the start yaw plus a, as ActiveSkinAnimation does.
    /// </summary>
    public void SkinRotate (float a) {
        transform.localEulerAngles = new Vector3(startRotation.x, startRotation.y + a, startRotation.z);
    }

    public void SkinStartLocalRotation () {
        transform.localEulerAngles = startRotation;
    }

    /// <summary>
    /// The copy on the ball faces along the ball's path.
    /// </summary>
    public void PlayRot () {
        transform.localEulerAngles = Vector3.zero;
    }
}

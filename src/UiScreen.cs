/*
 * Base for screens: it takes the ScreenManager from the Ui object at Start and requires an
 * OnNavigateTo hook.
 */
using UnityEngine;

public abstract class UiScreen : MonoBehaviour {

    public GameObject Ui;

    protected ScreenManager screenManager;

    public abstract void OnNavigateTo();

    public void Start() {
        screenManager = Ui.GetComponent<ScreenManager>();
    }


}

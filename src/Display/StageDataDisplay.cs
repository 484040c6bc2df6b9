/*
 * Shows one StageData on a stage button. The first child's Image gets the thumbnail, and the
 * button and its first two children are renamed to the stage name, or to "Empty" when no data is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageDataDisplay : MonoBehaviour {

    public StageData thisStageData;

    public void UpdateInfo() {
        if (thisStageData != null) {
            //Update the thumbnail
            transform.GetChild(0).gameObject.GetComponent<Image>().sprite = thisStageData.thumbnail;
            //Update the gameobjects name
            gameObject.name = thisStageData.stageName;
            transform.GetChild(0).gameObject.name = thisStageData.stageName;
            transform.GetChild(1).gameObject.name = thisStageData.stageName;
        }  
        else {
            gameObject.GetComponent<Image>().sprite = null;
            gameObject.name = "Empty";
            transform.GetChild(0).gameObject.name = "Empty";
            transform.GetChild(1).gameObject.name = "Empty";
        }
    }
}

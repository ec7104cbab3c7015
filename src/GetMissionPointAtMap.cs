/*
 * Lets a clickable map marker start the same mission, reading missionId from the GetMissionPoint
 * on this object or one of its parents.
 */
using UnityEngine;

public class GetMissionPointAtMap : MonoBehaviour
{
    private GetMissionPoint missionInfo;
    void Start()
    {
        missionInfo = GetComponentInParent<GetMissionPoint>();
    }

    void OnMouseUp()
    {
        GameController.Instance.missionManager.SetCurrentMissionId(missionInfo.missionId);
        GameController.Instance.missionManager.Initialize();
    }
}

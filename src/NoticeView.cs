using UnityEngine;

/// <summary>
/// Login notice for server 1's status: shows the maintenance or the halt notice.
/// </summary>
public class NoticeView : MonoBehaviour
{
    public static NoticeView Instance { get; private set; }

    public GameObject maintenanceNotice;
    public GameObject haltNotice;

    void Awake()
    {
        Instance = this;
    }

    public void ShowMaintenanceNotice()
    {
        maintenanceNotice.SetActive(true);
    }

    public void ShowHaltNotice()
    {
        haltNotice.SetActive(true);
    }
}

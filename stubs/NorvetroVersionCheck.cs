// Stand-in for the client of the version-check service, whose server we don't have.
// It answers with its public field: true (the default) means "don't push the linked app".
using UnityEngine;

public class NorvetroVersionCheck : MonoBehaviour
{
    public bool isDisableLinkAppInstall = true;

    public void CheckNeedInstall(System.Action<bool> onFinished)
    {
        onFinished(isDisableLinkAppInstall);
    }
}

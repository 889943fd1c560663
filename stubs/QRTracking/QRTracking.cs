// Stand-in for the QR code tracking sample (QRTracking): imported by a script, nothing used. A
// scanned code's position reaches the scripts through the host.
using UnityEngine;

namespace QRTracking
{
    public class QRCodesManager : MonoBehaviour
    {
    }
}

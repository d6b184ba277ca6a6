// Stand-in for the VehicleManager of the EVP (Edy's Vehicle Physics) asset-store package: only the
// member that the scripts use.
using UnityEngine;

namespace EVP
{
    public class VehicleManager : MonoBehaviour
    {
        public static int defaultVehicle;
    }
}

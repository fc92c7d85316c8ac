/*
 * Stands in for the Vuforia (QCAR) SDK's DataSetTrackableBehaviour, the behaviour of a trackable
 * from a data set; only named by QCARUtils' delegate.
 */
using UnityEngine;

public class DataSetTrackableBehaviour : MonoBehaviour
{
}

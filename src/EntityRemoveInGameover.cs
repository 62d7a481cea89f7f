/*
 * Component holding an EntityBase reference, with an empty per-frame Update.
 */
using UnityEngine;

public class EntityRemoveInGameover : MonoBehaviour
{
    public EntityBase entityBase;

	private void Update()
	{
    }
}

/*
 * Snapshot of a rigidbody's linear and angular velocity taken at construction.
 */
using UnityEngine;

public class RigidbodyVelocity {

	public Vector3 velocity;
	public Vector3 angularVelocity;

	public RigidbodyVelocity(Rigidbody rigidbody) {
		velocity = rigidbody.velocity;
		angularVelocity = rigidbody.angularVelocity;
	}
}

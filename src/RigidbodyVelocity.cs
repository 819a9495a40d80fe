using UnityEngine;

public class RigidbodyVelocity {

	public Vector3 velocity;
	public Vector3 angularVeloccity;

	public RigidbodyVelocity(Rigidbody rigidbody) {
		velocity = rigidbody.velocity;
		angularVeloccity = rigidbody.angularVelocity;
	}
}

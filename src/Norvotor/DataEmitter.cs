/*
 * Relays Unity's frame and physics callbacks as C# events, so other code can subscribe to a
 * GameObject's Update, LateUpdate, FixedUpdate, trigger and collision messages without writing its
 * own MonoBehaviour. Each emitter passes the callback argument on unchanged and raises its event
 * only when at least one handler is subscribed. Physics2DEmitter handles the 2D messages and
 * PhysicsEmitter the 3D ones.
 */
using System;
using UnityEngine;

namespace Norvotor {
  
  /// <summary>
  /// Raises WillFixedUpdate on each physics step, which can run zero or several times per rendered
  /// frame.
  /// </summary>
  public class FixedUpdateEmitter : MonoBehaviour {
    public event Action WillFixedUpdate;
    
    void FixedUpdate() {
      // The null check skips raising the event when nothing is subscribed, because invoking a null
      // delegate throws.
      if (WillFixedUpdate != null) {
        WillFixedUpdate();
      }
    }
  }
  
  /// <summary>
  /// Raises WillLateUpdate after every Update of the frame has run.
  /// </summary>
  public class LateUpdateEmitter : MonoBehaviour {
    public event Action WillLateUpdate;
    
    void LateUpdate() {
      if (WillLateUpdate != null) {
        WillLateUpdate();
      }
    }
  }
  
  /// <summary>
  /// Trigger events pass the other Collider2D and collision events pass the Collision2D contact
  /// data; Unity sends these only when colliders are present and at least one side has a
  /// Rigidbody2D.
  /// </summary>
  public class Physics2DEmitter : MonoBehaviour {
    public event Action<Collider2D> TriggerWillEnter;
    public event Action<Collider2D> TriggerStay;
    public event Action<Collider2D> TriggerDidExit;
    public event Action<Collision2D> CollisionWillEnter;
    public event Action<Collision2D> CollisionStay;
    public event Action<Collision2D> CollisionDidExit;

    void OnTriggerEnter2D(Collider2D c) {
      if (TriggerWillEnter != null) {
        TriggerWillEnter(c);
      }
    }

    void OnTriggerStay2D(Collider2D c) {
      if (TriggerStay != null) {
        TriggerStay(c);
      }
    }
    
    void OnTriggerExit2D(Collider2D c) {
      if (TriggerDidExit != null) {
        TriggerDidExit(c);
      }
    }

    void OnCollisionEnter2D(Collision2D c) {
      if (CollisionWillEnter != null) {
        CollisionWillEnter(c);
      }
    }
    
    void OnCollisionStay2D(Collision2D c) {
      if (CollisionStay != null) {
        CollisionStay(c);
      }
    }
    
    void OnCollisionExit2D(Collision2D c) {
      if (CollisionDidExit != null) {
        CollisionDidExit(c);
      }
    }
  }
  
  public class PhysicsEmitter : MonoBehaviour {
    public event Action<Collider> TriggerWillEnter;
    public event Action<Collider> TriggerStay;
    public event Action<Collider> TriggerDidExit;
    public event Action<Collision> CollisionWillEnter;
    public event Action<Collision> CollisionStay;
    public event Action<Collision> CollisionDidExit;

    void OnTriggerEnter(Collider c) {
      if (TriggerWillEnter != null) {
        TriggerWillEnter(c);
      }
    }

    void OnTriggerStay(Collider c) {
      if (TriggerStay != null) {
        TriggerStay(c);
      }
    }
    
    void OnTriggerExit(Collider c) {
      if (TriggerDidExit != null) {
        TriggerDidExit(c);
      }
    }

    void OnCollisionEnter(Collision c) {
      if (CollisionWillEnter != null) {
        CollisionWillEnter(c);
      }
    }
    
    void OnCollisionStay(Collision c) {
      if (CollisionStay != null) {
        CollisionStay(c);
      }
    }
    
    void OnCollisionExit(Collision c) {
      if (CollisionDidExit != null) {
        CollisionDidExit(c);
      }
    }
  }
  
  /// <summary>
  /// Raises WillUpdate once per frame while the component is enabled.
  /// </summary>
  public class UpdateEmitter : MonoBehaviour {
    public event Action WillUpdate;
    
    void Update() {
      if (WillUpdate != null) {
        WillUpdate();
      }
    }
  }
}

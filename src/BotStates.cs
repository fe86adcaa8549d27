/*
 * Enums for bot states and species, plus the contract each bot behaviour state implements:
 * per-frame update hooks, a hit handler, and enter/exit callbacks.
 */
using UnityEngine;

public enum BotState {
    IDLE,
    RUN,
    ATACK,
    EAT,
}

public enum BotType {
    BOAR,
    GOAT,
    LIONESS,
    LION,
    BEAR,
    RABBIT,
}

public interface IBehaviourState {
     void StateUpdate();
     void StateFixedUpdate();
     void StateLateUpdate();
     void DoHit();
     void OnEnterState(IBehaviourState previouseState);
     void OnExitState();

}

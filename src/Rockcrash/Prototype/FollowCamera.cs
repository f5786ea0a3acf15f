/*
 * Keeps the main camera centred on an actor in x and y, at z = -10 plus an offset. The camera is
 * looked up once when this is built, and it stops moving once the actor is destroyed.
 */
using PelroNia.Rockcrash.Data.Actors;
using UnityEngine;

namespace PelroNia.Rockcrash.Prototype
{
    public class FollowCamera
    {
        private readonly Actor actor;
        private readonly Camera camera;
        private Vector3 offset = new Vector3(0, 0, 0);

        public FollowCamera(Actor actor)
        {
            this.actor = actor;
            camera = Camera.main;
        }

        public void Update()
        {
            if (actor.HasBeenDestroyed)
                return;

            var pos = actor.Transform.position;
            camera.transform.position = new Vector3(pos.x, pos.y, -10f) + offset;
        }
    }
}

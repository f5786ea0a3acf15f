/*
 * Maps an ActorType to the concrete actor class and constructs it on the given cell. Each
 * constructor places the actor, so the cell must be free.
 */
using System;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public static class ActorFactory
    {
        public static Actor CreateAt( ActorType type, World world, Cell cell )
        {
            switch ( type )
            {
                case ActorType.Player:    return new Player( world, cell );
                case ActorType.Boulder:   return new Boulder( world, cell );
                case ActorType.Gem:       return new Gem( world, cell );
                case ActorType.Hugger:    return new Hugger( world, cell );
                case ActorType.Marcher:   return new Marcher( world, cell );
                case ActorType.Squidy:    return new Squidy( world, cell );
                case ActorType.Spider:    return new Spider( world, cell );
                // The three key types share Collectible and differ only in their type and sprite.
                case ActorType.BlueKey:
                case ActorType.RedKey:
                case ActorType.GreenKey:  return new Collectible( type, world, cell );
                case ActorType.Bomb:      return new Bomb( world, cell );
                // Any type without a case throws here instead of returning null.
                default:                  throw new ArgumentException( $"Unknown actor type: {type}" );
            }
        }
    }
}

/*
 * A static hook for creating SVG builders: SetBuilder must be given a factory before Create is
 * called, and Create forwards width and height to that factory.
 */
using System;
using PelroNia.Common.UI;
using UnityEngine;

namespace PelroNia.Rockcrash.Proto
{
    public static class SVG
    {
        private static Func<int, int, ISVGBuilder> CreateBuilder;

        public static void SetBuilder(Func<int, int, ISVGBuilder> createBuilder)
        {
            CreateBuilder = createBuilder;
        }

        public static ISVGBuilder Create(int width, int height)
        {
            return CreateBuilder(width, height);
        }

    }
}

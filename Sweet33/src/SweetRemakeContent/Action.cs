/*
 * Tracks one timed action of a given ActionState, made up of a direction vector, a length in steps
 * and an optional special-type string and sub-action. Callers advance it with Step and poll
 * IsFinished. The single-argument constructor stores placeholder direction and length values,
 * which SetRandomVector and SetRandomTimeLength can replace using one Random shared by every
 * action.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Sweet33
{
	class Action
	{
        protected static Random rnd = new Random();
        public static Vector2 Down = new Vector2(0, 1);
        public static Vector2 Up = new Vector2(0, -1);
        public static Vector2 Left = new Vector2(-1, 0);
        public static Vector2 Right = new Vector2(1, 0);
        public static Vector2 None = new Vector2(0, 0);
        /// <summary>
        /// Placeholder values the single-argument constructor stores; they are not usable
        /// directions or durations.
        /// </summary>
        public static Vector2 Random = new Vector2(-99, -99);
        public static int RandomTimeLength = -1000;

        public ActionState type;
        protected int length;
        protected Vector2 vector;
        protected string specialType = "";
        protected int timer = 0;
        private Action subAction;

        public Action(ActionState newType, Vector2 newVector, int newLength, Action newSubAction = null)
        {
            type = newType;
            vector = newVector;
            length = newLength;
            subAction = newSubAction;
        }

        public Action(ActionState newType) : this(newType, Random, RandomTimeLength)
        {
        }

        public Action(ActionState newType, string newSpecialType, Vector2 newVector, int newLength, Action newSubAction)
        {
            type = newType;
            specialType = newSpecialType;
            vector = newVector;
            length = newLength;
            subAction = newSubAction;
        }

        public void Step()
        {
            timer++;
        }

        /// <summary>
        /// A length of -1 never finishes until End is called; any other length finishes once timer
        /// reaches it, so the -1000 placeholder reports finished at once unless replaced.
        /// </summary>
        public bool IsFinished()
        {
            if (length == -1)
                return false;
            else if(timer >= length)
                return true;
            return false;
        }

        public int GetTimer()
        {
            return timer;
        }
        public void ResetTimer()
        {
            timer = 0;
        }

        public Vector2 GetVector()
        {
            return vector;
        }

        public void SetRandomVector()
        {
            Vector2[] vects = { Down, Up, Left, Right };
            // Picks one of the four cardinal directions with equal chance; None is never chosen.
            vector = vects[rnd.Next(0, vects.Count())];
        }

        public int GetLength()
        {
            return length;
        }
        public void SetLength(int newLength)
        {
            length = newLength;
        }
        public void SetRandomTimeLength()
        {
            // The upper bound is exclusive, so the action runs 8–64 more steps from now; e.g.
            // timer 10 gives a length of 18–74.
            length = rnd.Next(timer + 8, timer + 65);
        }

        public string GetSpecialType()
        {
            return specialType;
        }

        /// <summary>
        /// Makes IsFinished return true: an open-ended -1 length is first pinned to the current
        /// timer, then timer jumps to length.
        /// </summary>
        public void End()
        {
            if (length == -1)
                length = timer;
            timer = length;
        }

	}
}

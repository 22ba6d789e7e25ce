/*
 * Frame counter for a sheet animation, driven by total game time. Update advances one frame
 * whenever at least frameRate milliseconds have passed since the last advance. Cycling sprites run
 * forward and back, while non-cycling ones only count up. loop is the number of remaining passes:
 * -1 never ends, and 0 freezes the frame and makes animationFinished return true.
 */
using CPQAlpha.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CPQAlpha.Graphics
{
    public class Sprite
    {
        // currentFrame is an index not an element of the tab
        protected int row, column, width, height;
        // the higher is framerate the slower is the animation
        protected int frameRate = 100; 
        /// <summary>
        /// timeFrame starts at zero, so the first Update after frameRate ms of game time advances
        /// at once.
        /// </summary>
        public TimeSpan timeFrame = TimeSpan.Zero;
        protected int cycle = 1;
        protected int loop;
        protected Boolean isCycling;
        protected int currentFrame;
        protected Vector2 origin;
        public Boolean stop;

        public Sprite(int row, int column, int width, int height, Boolean stop = false, Boolean isCycling = true, int loop = -1, int frameRate = 100)
        {
            this.row = row;
            this.column = column;
            this.width = width;
            this.height = height;
            this.isCycling = isCycling;
            this.loop = loop;
            this.frameRate = frameRate;
            this.stop = stop;

            // The centre of one frame, computed with integer division: a 64x128 frame gives (32,
            // 64).
            origin = new Vector2(width / 2, height / 2);
        }
        public void init()
        {
            this.currentFrame = 0;
            this.cycle = 1;
        }

        public void Update(GameTime gameTime)
        {
            if (loop != 0 && !stop)
            {
                // If more than FrameLength elapsed
                if (gameTime.TotalGameTime.TotalMilliseconds - timeFrame.TotalMilliseconds >= frameRate)
                {
                    // Reset total time to now
                    timeFrame = gameTime.TotalGameTime;
                    if (isCycling)
                    {
                        // This makes a ping-pong: a 6-frame sprite shows 0,1,2,3,4,5,4,3,2,1,0,1
                        // and so on, and a loop ends each time the frame comes back down to 0.
                        if ((currentFrame + 1) >= (column * row))
                            cycle = -1;
                        else if (currentFrame == 0)
                        {
                            // Back at the first frame after a pass: only then does a loop end.
                            if (loop > 0 && cycle == -1)
                                loop--;
                            cycle = 1;
                        }
                    }
                    else
                    {
                        // Non-cycling frames keep increasing past the last index. With loop 1 on a
                        // 6-frame strip, loop drops to 0 at frame 5, the frame steps to 6, and
                        // then updates stop.
                        if (loop > 0 && (currentFrame + 1) >= (column * row))
                            loop--;
                    }
                    currentFrame += cycle;
                }
            }
        }

        public void setLoop(int i)
        {
            loop = i;
        }

        public Boolean animationFinished()
        {
            if (loop == 0)
                return true;
            return false;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public int CurrentFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        public Vector2 Origin
        {
            get { return origin; }
        }
    }
}

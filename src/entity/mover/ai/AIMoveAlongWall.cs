/*
 * Moves a mover along walls. On its first update outside stopped time, it probes the four edge
 * midpoints of a 16-unit cell around the mover to find which side has a wall, sets a velocity
 * along that wall, and snaps the cross-axis coordinate to a cell center on a 16-unit grid. A list
 * of nearby walls, made of grid tiles and vanishing walls, is rebuilt every 25 counted frames.
 * Each update the mover reverses when the side away from its wall touches a wall or the wall side
 * loses contact, with a short cooldown between turns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;

namespace SharedProject1.entity.mover.ai
{
    class AIMoveAlongWall : AI
    {
        /// <summary>
        /// Grid tiles are gathered from a 128-wide square around the mover (±64), while vanishing
        /// walls use a 128 radius.
        /// </summary>
        private const float SearchingRange = 128.0f;

        private List<Entity> nearWallList;
        private const int UpdatingNearWallListInterval = 25;

        private const int Right = 0, Down = 1, Left = 2, Up = 3;
        /// <summary>
        /// Offsets from the mover's center to its edge midpoints, indexed by Right, Down, Left and
        /// Up.
        /// </summary>
        private static readonly Vector2[] EdgeCenterRelativePos = {
                                                          new Vector2(8.0f, 0.0f),
                                                          new Vector2(0.0f, 8.0f),
                                                          new Vector2(-8.0f, 0.0f),
                                                          new Vector2(0.0f, -8.0f)
        };
        /// <summary>
        /// Maps each side to its opposite side.
        /// </summary>
        private static readonly int[] Reverse = { Left, Up, Right, Down };

        /// <summary>
        /// 現在の向いている辺
        /// </summary>
        private int faceDir;
        /// <summary>
        /// 現在の進行方向
        /// </summary>
        private int movingDir;
        /// <summary>
        /// Counts only the updates that run outside stopped time.
        /// </summary>
        private int frame;
        private int lastTurnFrame;
        private readonly float speed;

        private bool initFlag;

        public AIMoveAlongWall(Mover mover, float speed, bool movesRightFirst) : base(mover)
        {
            this.movingDir = movesRightFirst ? 1 : -1;
            this.frame = 0;
            // -100 ensures the turn cooldown cannot block the first turn.
            this.lastTurnFrame = -100;
            this.speed = speed;

            initFlag = false;
        }

        private void Init()
        {
            var isWallPos = new bool[4];
            nearWallList = GetWallListWithin(SearchingRange);
            for (int i = 0; i < 4; i++) {
                var edgeCenter = mover.position + EdgeCenterRelativePos[i];
                isWallPos[i] = nearWallList.Any(wall => Collision.on(edgeCenter, wall.Body));
            }
            // Sides are checked in this order. If no case matches (walls on both sides or on
            // none), faceDir keeps its default of 0 (Right) and velocity is left unchanged.
            if (isWallPos[Right] && !isWallPos[Left]) {
                faceDir = Left;
                mover.velocity = new Vector2(0, -speed);
            } else if (isWallPos[Left] && !isWallPos[Right]) {
                faceDir = Right;
                mover.velocity = new Vector2(0, speed);
            } else if (isWallPos[Down] && !isWallPos[Up]) {
                faceDir = Up;
                mover.velocity = new Vector2(speed, 0);
            } else if (isWallPos[Up] && !isWallPos[Down]) {
                faceDir = Down;
                mover.velocity = new Vector2(-speed, 0);
            }

            // With movesRightFirst false, movingDir is -1 and the initial velocity is flipped.
            mover.velocity *= movingDir;

            if (faceDir == Right || faceDir == Left) {
                float x = mover.position.X - 8.0f;
                // Snaps the cross-axis coordinate to a cell center at 8 + 16k; e.g. X 37 gives (37
                // − 8) / 16 = 1.81, which rounds to 2, so X becomes 40.
                mover.position.X = (float)Math.Round(x / 16.0f) * 16.0f + 8.0f;
            }
            if (faceDir == Up || faceDir == Down) {
                float y =  mover.position.Y - 8.0f;
                mover.position.Y = (float)Math.Round(y / 16.0f) * 16.0f + 8.0f;
            }
        }

        private List<Entity> GetWallListWithin(float distance)
        {
            var list = new List<Entity>();
            // Converts the search square's corners to chip indices; cells outside the stage bounds
            // are skipped below.
            var topLeft = (mover.position - (new Vector2(distance, distance) / 2.0f)) / stage.chipSize;
            var bottomRight = (mover.position + (new Vector2(distance, distance) / 2.0f)) / stage.chipSize;

            for (int y = (int)topLeft.Y; y < bottomRight.Y; y++) {
                if (y < 0 || y >= stage.Height) {
                    continue;
                }
                for (int x = (int)topLeft.X; x < bottomRight.X; x++) {
                    if(x < 0 || x >= stage.Width) {
                        continue;
                    }
                    // walls is indexed by row, then column, and a null entry means there is no
                    // wall.
                    var wall = stage.walls[y][x];
                    if (wall != null) {
                        list.Add(wall);
                    }
                }

            }

            foreach (var wall in stage.vanishingWalls) {
                if (IsWithin(mover, wall, distance)) {
                    list.Add(wall);
                }
            }

            return list;
        }

        private static bool IsWithin(Entity ent1, Entity ent2, float distance)
        {
            return Vector2.DistanceSquared(ent1.position, ent2.position) <= distance * distance;
        }

        public override void Update()
        {
            // Stopped time freezes everything here, including initialization and the frame
            // counter.
            if(stage.StopsTime) {
                return;
            }

            if (!initFlag) {
                initFlag = true;
                Init();
            }

            frame++;
            if(frame % UpdatingNearWallListInterval == 0) {
                nearWallList = GetWallListWithin(SearchingRange);
            }
            if (IsTimeToTurn()) {
                // Velocity and movingDir flip together so that AnimeIsReverse keeps matching the
                // actual direction.
                mover.velocity *= -1.0f;
                movingDir *= -1;
                lastTurnFrame = frame;
            }
        }

        private bool IsTimeToTurn()
        {
            // Blocks a second turn within 2 frames of the last one, so the mover can move off the
            // probed point after reversing.
            if(frame - lastTurnFrame <= 2) {
                return false;
            }

            Vector2 faceEdgeCenter = mover.position + EdgeCenterRelativePos[faceDir];
            Vector2 backEdgeCenter = mover.position + EdgeCenterRelativePos[Reverse[faceDir]];
            const float halfWidth = 1.0f;
            const float halfHeight = 1.0f;
            Vector2 halfExtent = new Vector2(halfWidth, halfHeight);
            // A 2×2 box around the wall-side edge midpoint, used to test whether the wall still
            // supports the mover.
            var back = new Box(backEdgeCenter - halfExtent, backEdgeCenter + halfExtent);
            bool backExist = false;
            foreach (var wall in nearWallList) {
                // Any wall covering the point on the side away from the wall triggers a turn at
                // once.
                if(Collision.on(faceEdgeCenter, wall)) {
                    return true;
                }
                else if(Collision.on(back, wall.Body)) {
                    backExist = true;
                }
            }

            // With no wall under the wall-side box, the mover has run past the end of the wall and
            // turns back.
            if(!backExist) {
                return true;
            }

            return false;
        }

        public bool AnimeIsReverse()
        {
            // True while movingDir is -1, i.e. while the mover is moving opposite to the
            // movesRightFirst = true starting direction.
            return this.movingDir == -1;
        }
    }
}

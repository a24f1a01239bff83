/*
 * Camera for the stage. Positions come in as screen pixels and are turned into a small world space
 * by a fixed matrix, where pixel (x, y) becomes (x/W - 0.5, 0.5 - y/H), so the screen center maps
 * to the origin and y points up. The camera eases a tenth of the way toward its target each
 * Update, and its up direction eases toward straight up or, when inverted, straight down. An
 * optional random shake offsets the camera for a set number of Update calls. Init sets projection
 * and world once; InitPosition snaps, and SetPosition glides.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace SharedProject1.stage
{
    /**
     * カメラを実装するクラス
     *
     */
    static class View
    {
        /// <summary>
        /// Eased camera position in world units, without shake.
        /// </summary>
        public static Vector3 ViewPosition { get { return viewPosition; } private set { viewPosition = value; } }
        static Vector3 viewPosition;
        static Vector3 targetPosition;
        static bool invert = false;
        /// <summary>
        /// Angle of the camera's up vector. At π/2 it points along +y, and at 3π/2 along -y, which
        /// flips the picture vertically.
        /// </summary>
        static float rotation = (float)(Math.PI / 2);
        static Vector3 shake;
        static float shakeTime;
        static int shakeSize;
        static Random shakeRnd = new Random();
        /// <summary>
        /// Row 4 holds the translation. Pixel (0, 0) maps to (-0.5, 0.5), and (W, H) maps to (0.5,
        /// -0.5).
        /// </summary>
        public static Matrix transformationMatrixOfScreenIntoWorld = new Matrix(1 / Game1.ScreenSize.X, 0, 0, 0, 0, -1 / Game1.ScreenSize.Y, 0, 0, 0, 0, 1, 0, -0.5f, 0.5f, 0, 1);
        /// <summary>
        /// Inverse of the matrix above: world (X, Y) becomes (X·W + W/2, H/2 - Y·H).
        /// </summary>
        public static Matrix transformationMatrixOfWoridIntoScreen = new Matrix(Game1.ScreenSize.X, 0, 0, 0, 0, -Game1.ScreenSize.Y, 0, 0, 0, 0, 1, 0, Game1.ScreenSize.X / 2, Game1.ScreenSize.Y / 2, 0, 1);
        /// <summary>
        /// Same scale and flip with no translation, for turning pixel offsets such as shake into
        /// world offsets.
        /// </summary>
        public static Matrix transformationMatrixOfScreenIntoWorldDiff = new Matrix(1 / Game1.ScreenSize.X, 0, 0, 0, 0, -1 / Game1.ScreenSize.Y, 0, 0, 0, 0, 1, 0, 0f, 0f, 0, 1);
        public static void Init(BasicEffect effect)
        {
            float magnification = (entity.Entity.MAGNIFICATION * entity.Entity.SpriteMagnification);
            // An orthographic view 1/magnification wide and high, with depth 1 to 100, which
            // contains the camera's distance of 5 from the drawing plane.
            effect.Projection = Matrix.CreateOrthographic(1 / magnification, 1 / magnification, 1, 100);
            effect.World = transformationMatrixOfScreenIntoWorld;
        }
        /// <summary>
        /// カメラの目標位置を指定しカメラの位置をその指定した場所にします
        /// </summary>
        /// <param name="position">描画位置座標</param>
        public static void InitPosition(Vector2 position, bool _invert)
        {
            invert = _invert;
            // Rotation snaps here, where SetPosition lets Update ease it.
            if (invert) rotation = (float)(Math.PI * 3 / 2);
            else rotation = (float)(Math.PI / 2);
            targetPosition = Vector3.Transform(new Vector3(position, 0), transformationMatrixOfScreenIntoWorld);
            viewPosition = targetPosition;
        }
        /// <summary>
        /// カメラの目標位置を指定してそこにゆっくりスライドさせます
        /// </summary>
        /// <param name="position">描画位置座標</param>
        public static void SetPosition(Vector2 position, bool _invert)
        {
            Vector3 setPosition = new Vector3(position, 0);
            invert = _invert;
            // Only the target and the inversion change here; Update moves the camera toward them
            // over the following calls.
            targetPosition = Vector3.Transform(setPosition, transformationMatrixOfScreenIntoWorld);
        }
        /// <summary>
        /// 描画位置座標を返す
        /// </summary>
        /// <returns>描画位置座標</returns>
        public static Vector2 GetViewPosition()
        {
            // Converts the eased position back to pixels. Shake is not included.
            Vector3 result = Vector3.Transform(viewPosition, transformationMatrixOfWoridIntoScreen);
            return new Vector2(result.X, result.Y);
        }
        public static void StartShake(float time, int size)
        {
            shakeTime = time;
            shakeSize = size;
        }
        /// <summary>
        /// 位置状態計算を行い、描画を可能にする。
        /// </summary>
        public static void Update(BasicEffect effect)
        {
            if (shakeTime > 0)
            {
                // Random.Next excludes its upper bound, so each axis gets a whole pixel offset
                // from -size to size-1. shakeTime drops by 1 per call, so a time of 2.5 shakes for
                // 3 calls.
                shake = Vector3.Transform(new Vector3(new Vector2(shakeRnd.Next(-shakeSize, shakeSize), shakeRnd.Next(-shakeSize, shakeSize)), 0), transformationMatrixOfScreenIntoWorldDiff);
                shakeTime -= 1f;
            }
            else shake = Vector3.Zero;
            // Covers a tenth of the remaining gap per call. From 0 toward 1 it goes 0.1, 0.19,
            // 0.271, and so on, never quite arriving.
            viewPosition += (targetPosition - viewPosition) / 10f;
            if (invert) rotation += ((float)(Math.PI * 3 / 2) - rotation) / 10f;
            else rotation += ((float)(Math.PI / 2) - rotation) / 10f;
            // The eye sits 5 units out on z above the view point, and shake moves eye and target
            // together, so the view shifts without tilting.
            effect.View = Matrix.CreateLookAt(new Vector3(0, 0, 5) + viewPosition + shake, viewPosition + shake, new Vector3((float)Math.Cos(rotation), (float)Math.Sin(rotation), 0));
        }
    }
}

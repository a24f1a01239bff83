/*
 * Loads signboard textures from the content folder under Prefix and hands them out by name. Names
 * registered through ResistImages are loaded up front. Looking up an unregistered name logs a
 * console message and returns the NoImage texture loaded by the constructor.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace SharedProject1.entity.mover.signboard
{
    /// <summary> 看板の写真を管理するクラス。 </summary>
    class BoardImageManager
    {
        private static readonly string Prefix = "graphics/signboard_image/";

        /// <summary> （看板の写真名）⇒（ゲームでの写真）マップ。 </summary>
        private Dictionary<string, Texture2D> nameToImage;
        /// <summary> Content Manager. これでテクスチャを読み込む。 </summary>
        private ContentManager content;

        private Texture2D imageNoImage;

        /// <summary> コンストラクタ。 </summary>
        public BoardImageManager(ContentManager content)
        {
            this.content = content;
            this.nameToImage = new Dictionary<string, Texture2D>();

            this.imageNoImage = LoadImage("NoImage");
        }

        /// <summary> ファイル名ごとにImageを読み込んで登録する。 </summary>
        public void ResistImages(params string[] fileNames)
        {
            foreach(var fileName in fileNames)
            {
                Texture2D image = LoadImage(fileName);
                // Dictionary.Add throws if the same name is registered twice.
                nameToImage.Add(fileName, image);
            }
        }

        /// <summary> 看板画像フォルダからファイル名でイメージを読み込む。 </summary>
        private Texture2D LoadImage(string fileName)
        {
            // For example, "NoImage" loads the asset graphics/signboard_image/NoImage.
            return content.Load<Texture2D>(($"{Prefix}{fileName}"));
        }

        /// <summary>
        /// Imageを取得する。
        /// </summary>
        public Texture2D GetImage(String imageName)
        {
            if (nameToImage.ContainsKey(imageName))
            {
                return nameToImage[imageName];
            }
            else
            {
                System.Console.WriteLine($"看板の画像{imageName}は存在しません");
                // Unknown names get the placeholder texture instead of the exception a direct
                // dictionary lookup would raise.
                return imageNoImage;
            }
        }
    }
}

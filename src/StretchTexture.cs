/*
 * Sizes the UITexture, or else the UISprite, on target and fits its content. The target box comes
 * from the root widget's size, otherwise from width and height; a non-positive side falls back to
 * the screen size in UI units. ScaleToFit shrinks one side to keep the source aspect ratio.
 * ScaleAndCrop keeps the box and crops a texture's UV rect. StretchToFill keeps the box as is.
 * DoStretch runs from the base Update every frame, in the editor too.
 */
using UnityEngine;

    /// <summary>
    /// Stretches texture component depending on UIRoot scalling style and preferences.
    /// </summary>
    [ExecuteInEditMode]
    public class StretchTexture : Stretch
    {
        /// <summary>
        /// Static width.
        /// Target's UI element dimensions ignored when both width and height provided.
        /// </summary>
        public float width;

        /// <summary>
        /// Static height.
        /// Target's UI element dimensions ignored when both width and height provided.
        /// </summary>
        public float height;

        /// <summary>
        /// Offset to width and height dimensions.
        /// </summary>
        public Vector2 offset;

        /// <summary>
        /// Only one of these is used: the texture wins, and the sprite is looked up only when
        /// target has no UITexture.
        /// </summary>
        private UITexture uiTexture;
        private UISprite uiSprite;

        /// <summary>
        /// Rotates UV coordinates by 90 degrees.
        /// </summary>
        public bool rotated;

        /// <summary>
        /// Texture scale mode.
        /// </summary>
        public ScaleMode scaleMode = ScaleMode.ScaleToFit;
        
        /// <summary>
        /// Crop pivot.
        /// </summary>
        public CropPivots cropPivot = CropPivots.Center;

        /// <summary>
        /// Pivot for texture cropping.
        /// </summary>
        public enum CropPivots
        {
            TopLeft, Top, TopRight,
            Left, Center, Right,
            BottomLeft, Bottom, BottomRight
        }

        /// <summary>
        /// Gets scaling factor for current screen resolution.
        /// </summary>
        /// <value>Screen scaling factor.</value>
        private float ScaleFactor
        {
            // Converts screen pixels to UI units: activeHeight 768 on a 1536-pixel screen gives
            // 0.5.
            get { return (float) uiRoot.activeHeight/Screen.height; }
        }

        protected override void Awake()
        {
            base.Awake();

            // target defaults to this object in the base Awake.
            uiTexture = target.GetComponent<UITexture>();
            if (!uiTexture)
                uiSprite = target.GetComponent<UISprite>();
        }


        public override void DoStretch()
        {
            if (!uiTexture && !uiSprite)
                return;

            // A texture widget without a texture is left untouched, since its aspect ratio cannot
            // be computed.
            if (uiTexture && !uiTexture.mainTexture)
                return;

            // A root widget overrides the static width and height.
            var _width = root ? root.width : width;
			var _height = root ? root.height : height;

            // Rotation swaps the box sides before fitting.
            var w = rotated ? _height : _width;
            var h = rotated ? _width : _height;

            // Example: a 2048-pixel-wide screen with scale factor 0.5 gives a width of 1024.
            if (w <= 0)
                w = Screen.width*ScaleFactor;

            if (h <= 0)
                h = Screen.height*ScaleFactor;

            var size = new Vector3(w, h);
            var aspectRatio = 1f;

            if (uiTexture)
            {
                if (uiTexture.mainTexture)
                    aspectRatio = uiTexture.mainTexture.width/(float) uiTexture.mainTexture.height;
            }
            else
            {
                // A sprite's aspect ratio comes from its atlas entry.
                aspectRatio = uiSprite.GetAtlasSprite().width/(float) uiSprite.GetAtlasSprite().height;
            }

            var sizeAspectRatio = w/h;

            switch (scaleMode)
            {
                case ScaleMode.ScaleAndCrop:

                    // Sprites are not cropped; they simply take the full box size.
                    if (uiTexture)
                    {
                        float cropX, cropY, cropW, cropH;

                        // The box is wider than the texture, so all of the width is kept and the
                        // height is cropped. For a 1:1 texture in a 2:1 box, cropH is 0.5.
                        if (sizeAspectRatio > aspectRatio)
                        {
                            cropW = 1;
                            cropH = aspectRatio/sizeAspectRatio;

                            if (cropPivot == CropPivots.Center ||
                                cropPivot == CropPivots.Left ||
                                cropPivot == CropPivots.Right)
                            {
                                cropX = 0f;
                                // The crop is centred vertically: the 2:1 example gives cropY
                                // 0.25.
                                cropY = (1f - (aspectRatio/sizeAspectRatio))/2;
                            }
                            else if (cropPivot == CropPivots.Top ||
                                     cropPivot == CropPivots.TopLeft ||
                                     cropPivot == CropPivots.TopRight)
                            {
                                cropX = 0f;
                                // Keeps the top band, because UV y grows upward: the 2:1 example
                                // gives cropY 0.5.
                                cropY = 1 - (aspectRatio/sizeAspectRatio);
                            }
                            else
                            {
                                // Bottom pivots keep the lowest band.
                                cropX = 0f;
                                cropY = 0f;
                            }
                        }
                        else
                        {
                            // The box is narrower than the texture, so all of the height is kept.
                            // For a 2:1 texture in a 1:1 box, cropW is 0.5.
                            cropW = sizeAspectRatio/aspectRatio;
                            cropH = 1f;

                            if (cropPivot == CropPivots.Center ||
                                cropPivot == CropPivots.Top ||
                                cropPivot == CropPivots.Bottom)
                            {
                                // Centred horizontally: the 1:1 example gives cropX 0.25.
                                cropX = (1f - (sizeAspectRatio/aspectRatio))/2;
                                cropY = 0f;
                            }
                            else if (cropPivot == CropPivots.Left ||
                                     cropPivot == CropPivots.TopLeft ||
                                     cropPivot == CropPivots.BottomLeft)
                            {
                                cropX = 0f;
                                cropY = 0f;
                            }
                            else
                            {
                                // Right pivots keep the rightmost band: the 1:1 example gives
                                // cropX 0.5.
                                cropX = 1 - (sizeAspectRatio/aspectRatio);
                                cropY = 0f;
                            }
                        }

                        uiTexture.uvRect = new Rect(cropX, cropY, cropW, cropH);
                    }

                    break;

                case ScaleMode.ScaleToFit:

                    // A 400x200 box with a 1:1 texture becomes 200x200; a 200x400 box becomes
                    // 200x200 through the else branch.
                    if (sizeAspectRatio > aspectRatio)
                        size.x *= aspectRatio/sizeAspectRatio;
                    else
                        size.y *= sizeAspectRatio/aspectRatio;

                    break;

                case ScaleMode.StretchToFill:

                    break;
            }

            // Resets the UVs so a crop from an earlier ScaleAndCrop frame does not stay.
            if (scaleMode != ScaleMode.ScaleAndCrop && uiTexture)
                uiTexture.uvRect = new Rect(0f, 0f, 1f, 1f);

            if (uiTexture)
            {
                // The offset is cut to an int and added after rounding, so it is applied in whole
                // units.
                uiTexture.width = Mathf.RoundToInt(size.x) + (int)offset.x;
                uiTexture.height = Mathf.RoundToInt(size.y) + (int)offset.y;
            }

            if (uiSprite)
            {
                uiSprite.width = Mathf.RoundToInt(size.x) + (int)offset.x;
                uiSprite.height = Mathf.RoundToInt(size.y) + (int)offset.y;
            }
        }
    }

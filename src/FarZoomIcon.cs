/*
 * Builds and caches composited map icons. Each one is an icon image tinted by a colour mask, a
 * border image recoloured for each BorderColor, and an optional centred overlay. GetFarZoomIcon
 * hands out one shared instance per distinct set of inputs. Render draws through Combine, which
 * paints cells on demand into one atlas texture per instance and wraps each cell in a
 * GameImageIndexer. RenderGUI draws through CombineForGUI, which builds a separate icon-sized
 * texture per border colour. Both paths draw nothing until the source images are loaded, and both
 * share one lazily built mask texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarZoomIcon {
	public Color IconColor;
	public IGameImage BorderImage;
	public IGameImage IconImage;

	public IGameImage OverlayImage;
	public int OverlayImageYOffset;

	public string FarZoomName;
	public int HalfIconSize = 0;

	private Texture2D iconMaskTexture; //enables coloration
	
	/// <summary>
	/// Shared by all callers for the life of the process; nothing here removes entries, so each
	/// distinct key keeps its instance and textures.
	/// </summary>
	private static Dictionary<string, FarZoomIcon> farZoomIconsByName = new Dictionary<string, FarZoomIcon>();
	public static FarZoomIcon GetFarZoomIcon( Color IconColor, IGameImage BorderImage, IGameImage IconImage, IGameImage OverlayImage, int OverlayImageYOffset ) {
		// The key packs the colour, the three image IDs (-1 for null) and any non-zero overlay
		// offset, so equal inputs share one instance and its textures. An offset of 0 adds nothing
		// to the key.
		string key = ColorMath.SerializeToInt( IconColor ) + "," +
			( BorderImage == null ? -1 : BorderImage.ID ) + "," +
			( IconImage == null ? -1 : IconImage.ID ) + "," +
			( OverlayImage == null ? -1 : OverlayImage.ID ) + ( OverlayImageYOffset != 0 ? "," + OverlayImageYOffset : "" );
		
		if (farZoomIconsByName.ContainsKey(key) ) {
			return farZoomIconsByName[key];
		}
		else {
			FarZoomIcon icon = new FarZoomIcon(IconColor, BorderImage, IconImage, OverlayImage, OverlayImageYOffset) ;
			icon.FarZoomName = key;
			farZoomIconsByName[key] = icon;
			return icon;
		}
	}

	/// <summary>
	/// Indexed by (int)BorderColor; a slot stays null until Combine has painted that border's cell
	/// into the shared atlas.
	/// </summary>
	public GameImageIndexer[] BorderColorTexturesBase = new GameImageIndexer[14];
	/// <summary>
	/// InitImages fills these with empty GameImage holders; CombineForGUI sets a real texture the
	/// first time each border colour is drawn.
	/// </summary>
	public GameImage[] BorderColorTexturesForGUI = new GameImage[14];

    /// <summary>
    /// One atlas per instance, created on the first Combine call and shared by every border's
    /// indexer. It is four icon widths by four icon heights, so the 14 cells fit in rows of four.
    /// </summary>
    private GameImage ImageBeingIndexed = null;
    private Texture2D indexTexture = null;

	private FarZoomIcon(Color IconColor, IGameImage BorderImage, IGameImage IconImage, IGameImage OverlayImage, int OverlayImageYOffset)
	{
		this.IconColor = IconColor;
		this.BorderImage = BorderImage;
		this.IconImage = IconImage;
		this.OverlayImage = OverlayImage;
		this.OverlayImageYOffset = OverlayImageYOffset;
		if (this.IconImage != null)
			HalfIconSize = this.IconImage.SpriteHalfWidth;
		this.InitImages();
	}

	private void InitImages() {
		for (BorderColor Border = BorderColor.Border; (int)Border < 14; Border++) {
			this.BorderColorTexturesForGUI[(int)Border] = new GameImage((Texture2D)null);
		}
	}

	private bool Combine(BorderColor Border) {
		// IconImage must be non-null here. A border or overlay that failed to load counts as
		// ready, so the icon still renders without it. If anything is pending, loads are requested
		// and the caller draws nothing.
		bool AllImagesAreReady = IconImage.IsTextureReady && ( BorderImage == null || BorderImage.IsTextureReady || BorderImage.HasFailedToLoad ) && ( OverlayImage == null || OverlayImage.IsTextureReady || OverlayImage.HasFailedToLoad );
		if ( !AllImagesAreReady ) {
			IconImage.CheckIfNeedsToLoad();
			if ( BorderImage != null )
				BorderImage.CheckIfNeedsToLoad();
			if ( OverlayImage != null )
				OverlayImage.CheckIfNeedsToLoad();
			return false;
		}

		if ( this.BorderColorTexturesBase[ (int)Border ] != null )
			return true;
		
		int MyWidth = IconImage.GetTexture().width;
		int MyHeight = IconImage.GetTexture().height;

		if ( ImageBeingIndexed == null ) {
			indexTexture = ColorMath.CreateColoredTexture( MyWidth * 4, MyHeight * 4, new Color( 0, 0, 0, 0 ), false);
			ImageBeingIndexed = new GameImage( indexTexture );
		}
		if ( iconMaskTexture == null ) {
			//we only generate the icon mask texture on demand, because it is somewhat time-consuming
			this.iconMaskTexture = ColorMath.CreateTextureColorMask( this.IconImage.GetTexture(), IconColor, false );
		}
		
		int WhichCell = 0;
		int OffsetX = 0;
		// Cells fill the atlas from the top in rows of four. Each step moves OffsetX by the icon
		// width, and every fourth cell lowers YFromBottom by one icon width. For a 32-pixel icon
		// (128x128 atlas), the sixth border in the loop is WhichCell 5, painted at x = 32, y = 128
		// - 64 = 64.
		int YFromBottom = indexTexture.height - MyWidth;
		int CheckForChangeRow = 0;
		for ( BorderColor CurrentBorder = BorderColor.Border; (int)CurrentBorder < 14; CurrentBorder++ ) {
			// The loop walks every border only to reach the requested cell's offsets; just that
			// one cell is painted per call.
			if ( Border == CurrentBorder ) {//we just need one
				this.CombineInner( CurrentBorder, OffsetX, YFromBottom );
				this.BorderColorTexturesBase[ (int)CurrentBorder ] = new GameImageIndexer( ImageBeingIndexed, MyWidth, WhichCell );
			}
			
			WhichCell++;

			CheckForChangeRow++;
			OffsetX += MyWidth;
			if ( CheckForChangeRow >= 4 ) {
				OffsetX = 0; YFromBottom -= MyWidth;
				CheckForChangeRow = 0;
			}
		}

		return true;
	}
	private bool CombineInner(BorderColor BorderColor, int OffsetX, int YFromBottom) {
		// Layer order: icon, then the colour mask via Diffuse, then the border tinted to the
		// border colour, then the overlay on top.
		ColorMath.LayerTextureIntoTexture( this.IconImage.GetTexture(), this.indexTexture, TextureLayerType.CopyOver, 0f, true, OffsetX, YFromBottom, false );
		if ( iconMaskTexture != null )
			ColorMath.LayerTextureIntoTexture( this.iconMaskTexture, this.indexTexture, TextureLayerType.Diffuse, 0f, true, OffsetX, YFromBottom, false );
		if ( BorderImage != null && this.BorderImage.GetTexture() != null )
			ColorMath.LayerTextureIntoTexture(this.BorderImage.GetTexture(), this.indexTexture, TextureLayerType.CopyOverColorMask, 0f, true, OffsetX, YFromBottom, ColorMath.GetColorFromBorderColor(BorderColor), false );

		if ( OverlayImage != null && OverlayImage.GetTexture() != null ) {
			// The overlay is centred horizontally (32-wide icon, 16-wide overlay: x = OffsetX + 16
			// - 8). It is raised by OverlayImageYOffset, plus 2 when its sprite width is 8.
			ColorMath.LayerTextureIntoTexture( this.OverlayImage.GetTexture(), this.indexTexture, TextureLayerType.CopyOver, 0f, true,
				OffsetX + this.IconImage.GetTexture().width / 2 - OverlayImage.GetTexture().width / 2,
				this.OverlayImageYOffset + ( OverlayImage.SpriteWidth == 8 ? 2 : 0 ) + YFromBottom, false );
		}

		return true;
	}

	private bool CombineForGUI(BorderColor BorderColor) {
		bool AllImagesAreReady = IconImage.IsTextureReady && ( BorderImage == null || BorderImage.IsTextureReady || BorderImage.HasFailedToLoad ) && ( OverlayImage == null || OverlayImage.IsTextureReady || OverlayImage.HasFailedToLoad );
		if ( !AllImagesAreReady ) {
			IconImage.CheckIfNeedsToLoad();
			if ( BorderImage != null )
				BorderImage.CheckIfNeedsToLoad();
			if ( OverlayImage != null )
				OverlayImage.CheckIfNeedsToLoad();
			return false;
		}

		// Built once per border colour with the same layers as CombineInner, but into its own
		// icon-sized texture with no cell offsets.
		if ( this.BorderColorTexturesForGUI[(int)BorderColor].Texture == null ) {
			if ( iconMaskTexture == null ) {
				//we only generate the icon mask texture on demand, because it is somewhat time-consuming
				this.iconMaskTexture = ColorMath.CreateTextureColorMask( this.IconImage.GetTexture(), this.IconColor, false );
			}

			Texture2D texture = ColorMath.CreateColoredTexture( this.IconImage.GetTexture().width, this.IconImage.GetTexture().height, new Color( 0, 0, 0, 0 ), false );
			ColorMath.LayerTextureIntoTexture( this.IconImage.GetTexture(), texture, TextureLayerType.CopyOver, 0f, true, false );
			if ( this.iconMaskTexture != null )
				ColorMath.LayerTextureIntoTexture( this.iconMaskTexture, texture, TextureLayerType.Diffuse, 0f, true, false );
			if ( BorderImage != null && BorderImage.GetTexture() != null )
				ColorMath.LayerTextureIntoTexture( this.BorderImage.GetTexture(), texture, TextureLayerType.CopyOverColorMask, 0f, true,
					ColorMath.GetColorFromBorderColor( BorderColor ), false );

			if (OverlayImage != null && OverlayImage.GetTexture() != null) {
				ColorMath.LayerTextureIntoTexture( this.OverlayImage.GetTexture(), texture, TextureLayerType.CopyOver, 0f, true,
					this.IconImage.GetTexture().width / 2 - OverlayImage.GetTexture().width / 2,
					this.OverlayImageYOffset + ( OverlayImage.SpriteWidth == 8 ? 2 : 0 ), false );
			}
			
			this.BorderColorTexturesForGUI[(int)BorderColor].SetTexture(texture);
		}
		return true;
	}

	public void Render(UnityRenderer R, int CenterX, int CenterY, BorderColor BorderColor, int FadeInAmount, float RotationDegrees, Color FinalTextureDiffuse, DrawLayer Layer) {
		if (!this.Combine(BorderColor))
			return;

		// Below 255 the fade amount goes into FromARGB with the diffuse colour; at 255 or above
		// the diffuse colour is used unchanged.
		Color FinalColor = FadeInAmount < 255 ? ColorMath.FromARGB( FadeInAmount, FinalTextureDiffuse ) : FinalTextureDiffuse;

		GameImageIndexer GI = this.BorderColorTexturesBase[(int)BorderColor];
		R.DrawImage( GI, CenterX, CenterY, FinalColor, ShaderType.Normal, RotationDegrees, DrawFrom.CenterScreen, Layer );
	}

	public void RenderGUI(int X, int Y, BorderColor BorderColor) {
		if (!this.CombineForGUI(BorderColor))
			return;
		
		GameImage image = this.BorderColorTexturesForGUI[(int)BorderColor];
		Game.Instance.renderer.DrawGUIImage(image, X, Y);
	}
}

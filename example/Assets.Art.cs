// Resources: sprites and UI prefabs (PosterImages, CinematicImages, Load/_...).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    internal static partial class Assets
    {
        static void Art()
        {
            // The posters' pictures, found by name (InteractableItem.posterName).
            Make.Sprite("PosterImages/poster_kid");
            Make.Sprite("PosterImages/poster_clown");

            // The music box's picture cinematic: slides that come in one by one from a start
            // place to EndPos, then the whole collage zooms away.
            GameObject panel = Make.Ui("pnlPictureCinematic", null);
            panel.Add<Image>();
            GameObject container = Make.Ui("container", panel.transform);
            GameObject images = Make.Ui("ImagesContainer", container.transform);
            for (int i = 0; i < 2; i++)
            {
                GameObject slide = Make.Ui("Slide" + i, images.transform);
                Make.Image("imgSlide" + i, slide.transform).sprite = Make.Sprite("CinematicImages/slide" + i);
            }
            RectTransform end = (RectTransform)Make.Ui("EndPos", panel.transform).transform;
            List<Transform> starts = new List<Transform>
            {
                Make.Ui("Start0", panel.transform).transform,
                Make.Ui("Start1", panel.transform).transform
            };
            starts[0].localPosition = new Vector3(-900, 0, 0);
            starts[1].localPosition = new Vector3(900, 0, 0);
            panel.Add<PictureCinematic_v2>(p =>
            {
                p.endPosition = end;
                p.startPositons = starts;
            });
            Make.Asset("CinematicImages/pnlPictureCinematic", panel);

            // What an opened door shows inside the scene object "Toys" (InteractableItem.unhideObject).
            GameObject toys = new GameObject("_Toys");
            Make.Go("ToyBox", toys.transform);
            Make.Asset("Load/_Toys", toys);
        }
    }
}

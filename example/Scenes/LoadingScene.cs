// The "Loading" scene: LoaderManager (tables, saved player, progress), the loading bar, and an
// AnimPlay that plays its two clips in order on its own.
using System.Collections.Generic;
using UnityEngine;

static class LoadingScene
{
    public static void Build()
    {
        var loader = B.Add<LoaderManager>(B.Go("LoaderManager"));
        loader.m_loadTime = 1.5f;

        B.Add<UILoading>(B.Go("UILoading"));

        var play = B.Add<AnimPlay>(B.Go("AnimPlay"));
        play.m_autoPlay = true;
        var logo = B.Animation(B.Go("Logo", play.gameObject), "Logo_FadeIn", 0.5f);
        var title = B.Animation(B.Go("Title", play.gameObject), "Title_SlideOut", 0.5f);
        play.m_amimPlayData = new List<AmimPlayData>
        {
            new AmimPlayData { m_animation = logo, m_clip = logo.clip, m_direction = Edirection.Forward },
            new AmimPlayData { m_animation = title, m_clip = title.clip, m_direction = Edirection.Back },
        };
    }
}

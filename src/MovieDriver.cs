/*
 * Plays the story movie for the world named in the static NextMovie. It sets the background to
 * white, activates the matching movie object and records it as watched. The loading scene is
 * loaded additively when that movie's DragScroll reports done, or immediately when no movie
 * matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MovieDriver : MonoBehaviour {

    public static string NextMovie = "Cave";

    [Serializable]
    public class Movie {
        public string world;
        public GameObject objectWithMovie;
    }

    public List<Movie> movies;

    public void Awake() {
        BackgroundColorChanger.ChangeColor(Color.white);
        Movie movie = movies.Find((m) => {
            return m.world == NextMovie;
        });


        if (movie != null) {
            GlobalVO.SetWatchedVideo(NextMovie, true);
            movie.objectWithMovie.SetActive(true);
            DragScroll dragScroll = movie.objectWithMovie.GetComponentInChildren<DragScroll>();
            if (dragScroll != null) {
                dragScroll.OnDone += AnimationDone;
            }
        }
        else {
            this.AnimationDone();
        }
    }

    void AnimationDone() {
        Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
    }
}
